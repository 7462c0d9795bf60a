/*
 * Checks that saved data survives a reload of the Loading scene and is reset by a delete, that
 * play counts are capped, and that texts come from rows in the saved language. The row tests build
 * a SystemTextRow directly and read it by index and by column name.
 */
using Google2u;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SaveAndTextTests
{
  /// <summary>
  /// Reloads the Loading scene so that the save core reads its data again from PlayerPrefs.
  /// </summary>
  private static DeadBreathSaveCore Reload()
  {
    SceneManager.LoadScene("Loading");
    SceneBuilder.BuildLoading();
    Engine.Run(0.02f);
    return DeadBreathSaveCore.Instance;
  }

  [Fact]
  public void ASaveOutlivesANewLoadUntilDeleted()
  {
    Scene.Clear();
    Reload().data.playCount = 7;
    DeadBreathSaveCore.Instance.Save();
    Assert.Equal(7, Reload().data.playCount);
    Reload().DeleteSavedata();
    // Once deleted, the next load starts from a play count of 0.
    Assert.Equal(0, Reload().data.playCount);
  }

  [Fact]
  public void AddPlayCountStopsAt999()
  {
    Scene.Clear();
    DeadBreathSaveCore core = Reload();
    core.data.playCount = 998;
    core.AddPlayCount();
    Assert.Equal(999, core.data.playCount);
    core.AddPlayCount();
    Assert.Equal(999, core.data.playCount);
  }

  [Theory]
  [InlineData(-1, "Round 1")]
  [InlineData(22, "第1ラウンド")]
  [InlineData(28, "Rodada 1")]
  public void GetTextIsInTheSavedLanguage(int langID, string text)
  {
    Scene.Clear();
    SceneBuilder.BuildLoading();
    DeadBreathSaveCore.Instance.data.langID = langID;
    Assert.Equal(text, TextManager.Instance.GetText(1));
  }

  [Fact]
  public void GetSystemTextGivesTheRowsTextAndNothingForAnUnknownId()
  {
    Scene.Clear();
    SceneBuilder.BuildLoading();
    DeadBreathSaveCore.Instance.data.langID = 28;
    GameSystem game = new GameObject("GameSystem").AddComponent<GameSystem>();
    Assert.Equal("Escolha o primeiro sobrevivente", game.GetSystemText(54));
    // An ID with no row gives an empty string.
    Assert.Equal(string.Empty, game.GetSystemText(4));
  }

  [Fact]
  public void ARowParsesItsIdAndKeepsZeroWhenItFails()
  {
    // Surrounding spaces and the thousands separator are accepted; an ID that fails to parse stays
    // 0.
    Assert.Equal(1000, Row(" 1,000 ")._SystemID);
    Assert.Equal(0, Row("x")._SystemID);
  }

  [Fact]
  public void ARowLooksUpColumnsByIndexAndName()
  {
    SystemTextRow row = Row("5");
    Assert.Equal("5", row[0]);
    // Values are trimmed, columns run from 0 to 12, and any index outside that range gives an
    // empty string.
    Assert.Equal("en", row[1]);
    Assert.Equal("pt", row[12]);
    Assert.Equal(string.Empty, row[13]);
    Assert.Equal(string.Empty, row[-1]);
    Assert.Equal("zh_tw", row.GetStringData("zh_tw"));
    // Column names match case-sensitively, and a null name gives an empty string.
    Assert.Equal(string.Empty, row.GetStringData("EN"));
    Assert.Equal(string.Empty, row.GetStringData(null));
    Assert.StartsWith("{SystemID : 5} {en : en} {ja : ja} {zh : zh} ", row.ToString());
    Assert.EndsWith("{zh_tw : zh_tw} {pt : pt} ", row.ToString());
  }

  private static SystemTextRow Row(string systemID) =>
    new SystemTextRow("ID", systemID, " en ", "ja", "zh", "ko", "ru", "de", "fr", "it", "th", "zh_cn", "zh_tw", "pt");

  [Theory]
  [InlineData(0, 10)]
  [InlineData(1, 22)]
  [InlineData(2, 28)]
  public void ChoosingALanguageSavesItsSystemLanguage(int option, int langID)
  {
    Scene.Game();
    GameInitSettingSystem settings = Object.FindObjectOfType<GameInitSettingSystem>();
    settings.langToggle.value = option;
    settings.langToggle.Select();
    // The options 0, 1 and 2 save the system languages 10, 22 and 28.
    Assert.Equal(langID, DeadBreathSaveCore.Instance.data.langID);
  }
}
