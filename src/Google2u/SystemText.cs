namespace Google2u
{
	using System.Collections.Generic;

	/// <summary>
	/// The SystemText sheet: one row for each text the game shows, in en, ja and pt.
	/// </summary>
	public class SystemText
	{
		public static readonly SystemText Instance = new SystemText();
		public List<SystemTextRow> Rows = new List<SystemTextRow>();

		private SystemText()
		{
			// Round titles, then each round's info.
			Add("1", "Round 1", "第1ラウンド", "Rodada 1");
			Add("2", "Round 2", "第2ラウンド", "Rodada 2");
			Add("3", "Final round", "最終ラウンド", "Rodada final");
			Add("37", "It hunts by sound. Hold your breath when it comes near.", "奴は音で獲物を探す。近づいたら息を止めろ。", "Ele caça pelo som. Prenda a respiração quando ele chegar perto.");
			Add("38", "One is gone. It knows this place now.", "一人が消えた。奴はもうこの場所を知っている。", "Um se foi. Ele já conhece este lugar.");
			Add("39", "The last one. Reach the exit.", "最後の一人。出口を目指せ。", "O último. Chegue à saída.");
			// Survivors on a clear, by deaths 0, 1 and 2.
			Add("50", "3 survived", "3人生還", "3 sobreviveram");
			Add("51", "2 survived", "2人生還", "2 sobreviveram");
			Add("52", "1 survived", "1人生還", "1 sobreviveu");
			// Character select, by characters already sent 0, 1 and 2.
			Add("54", "Choose the first survivor", "最初の生存者を選べ", "Escolha o primeiro sobrevivente");
			Add("55", "Choose the second survivor", "二人目の生存者を選べ", "Escolha o segundo sobrevivente");
			Add("56", "Choose the last survivor", "最後の生存者を選べ", "Escolha o último sobrevivente");
		}

		private void Add(string systemID, string en, string ja, string pt)
		{
			Rows.Add(new SystemTextRow("ID_" + systemID, systemID, en, ja, "", "", "", "", "", "", "", "", "", pt));
		}
	}
}
