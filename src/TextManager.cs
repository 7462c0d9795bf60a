using Google2u;

public class TextManager : SingletonMonoBehaviour<TextManager>
{
  /// <summary>
  /// The text of SystemText's row with that id in the save's language: langID holds Unity's
  /// SystemLanguage number, 22 Japanese, 28 Portuguese, anything else English. An unknown id gives
  /// the empty string.
  /// </summary>
  public string GetText(int id)
  {
    SystemTextRow row = SystemText.Instance.Rows.Find(x => x._SystemID == id);
    if (row == null)
      return string.Empty;
    switch (DeadBreathSaveCore.Instance.data.langID)
    {
      case 22:
        return row._ja;
      case 28:
        return row._pt;
      default:
        return row._en;
    }
  }
}
