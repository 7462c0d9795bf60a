/*
 * Holds one row of localized system text: an integer SystemID plus twelve per-language strings.
 * The constructor builds the row from raw cell strings, parsing the ID and trimming each text. The
 * values can then be read back as strings by column position (the indexer and
 * GetStringDataByIndex) or by column name (GetStringData). ToString joins every column into one
 * line for logging.
 */
namespace Google2u
{
	using System;
	using UnityEngine;
	using System.Globalization;
	using UnityEngine.Serialization;
	using UnityEngine.Scripting;
	[Serializable]
	public class SystemTextRow : Google2u.IGoogle2uRow
	{
		public int _SystemID;
		public string _en;
		public string _ja;
		public string _zh;
		public string _ko;
		public string _ru;
		public string _de;
		public string _fr;
		public string _it;
		public string _th;
		public string _zh_cn;
		public string _zh_tw;
		public string _pt;
		public SystemTextRow(string __ID, string __SystemID, string __en, string __ja, string __zh, string __ko, string __ru, string __de, string __fr, string __it, string __th, string __zh_cn, string __zh_tw, string __pt)
		{
			int _int_SystemID;
			// NumberStyles.Any with the invariant culture accepts surrounding whitespace, a sign
			// or thousands separators, so " 1,200 " parses to 1200. On failure only an error is
			// logged, _SystemID keeps its default of 0, and the row is still built.
			if(Int32.TryParse(__SystemID, NumberStyles.Any, CultureInfo.InvariantCulture, out  _int_SystemID))
			{
				this._SystemID = _int_SystemID;
			}
			 else 
			{
				UnityEngine.Debug.LogError("Failed To Convert _SystemID string: " + __SystemID + " to int");
			}
			// Trim is called directly on each text argument, so a null text throws instead of
			// being logged like a bad ID.
			this._en = __en.Trim();
			this._ja = __ja.Trim();
			this._zh = __zh.Trim();
			this._ko = __ko.Trim();
			this._ru = __ru.Trim();
			this._de = __de.Trim();
			this._fr = __fr.Trim();
			this._it = __it.Trim();
			this._th = __th.Trim();
			this._zh_cn = __zh_cn.Trim();
			this._zh_tw = __zh_tw.Trim();
			this._pt = __pt.Trim();
		}
		/// <summary>
		/// 13 is the ID plus the twelve language columns, matching the index cases 0 through 12
		/// below.
		/// </summary>
		public int Length { get { return 13; } }
		public string this[int i] { get { return GetStringDataByIndex(i); } }
		public string GetStringDataByIndex(int index)
		{
			// Any index outside 0 to 12 matches no case and returns this empty string.
			var res = string.Empty;
			switch(index) 
			{
				case 0:
					res = _SystemID.ToString();
					break;
				case 1:
					res = _en.ToString();
					break;
				case 2:
					res = _ja.ToString();
					break;
				case 3:
					res = _zh.ToString();
					break;
				case 4:
					res = _ko.ToString();
					break;
				case 5:
					res = _ru.ToString();
					break;
				case 6:
					res = _de.ToString();
					break;
				case 7:
					res = _fr.ToString();
					break;
				case 8:
					res = _it.ToString();
					break;
				case 9:
					res = _th.ToString();
					break;
				case 10:
					res = _zh_cn.ToString();
					break;
				case 11:
					res = _zh_tw.ToString();
					break;
				case 12:
					res = _pt.ToString();
					break;
					}
			return res;
			}
		public string GetStringData(string colID)
		{
			var res = string.Empty;
			// A null name returns empty at once. An unknown name matches no case and also yields
			// empty. Matching is case-sensitive, so "EN" gives empty while "en" gives the English
			// text.
			if(colID == null)
			return res;
			switch(colID) 
			{
				case "SystemID":
					res = _SystemID.ToString();
					break;
				case "en":
					res = _en.ToString();
					break;
				case "ja":
					res = _ja.ToString();
					break;
				case "zh":
					res = _zh.ToString();
					break;
				case "ko":
					res = _ko.ToString();
					break;
				case "ru":
					res = _ru.ToString();
					break;
				case "de":
					res = _de.ToString();
					break;
				case "fr":
					res = _fr.ToString();
					break;
				case "it":
					res = _it.ToString();
					break;
				case "th":
					res = _th.ToString();
					break;
				case "zh_cn":
					res = _zh_cn.ToString();
					break;
				case "zh_tw":
					res = _zh_tw.ToString();
					break;
				case "pt":
					res = _pt.ToString();
					break;
					}
			return res;
			}
		public override string ToString()
		{
			string res = string.Empty;
			// Each column is appended as "{name : value} " with a trailing space, giving for
			// example "{SystemID : 5} {en : OK} ...". The columns appear in the same order as the
			// index cases.
			res = res + "{SystemID : " + _SystemID.ToString() + "} ";
			res = res + "{en : " + _en.ToString() + "} ";
			res = res + "{ja : " + _ja.ToString() + "} ";
			res = res + "{zh : " + _zh.ToString() + "} ";
			res = res + "{ko : " + _ko.ToString() + "} ";
			res = res + "{ru : " + _ru.ToString() + "} ";
			res = res + "{de : " + _de.ToString() + "} ";
			res = res + "{fr : " + _fr.ToString() + "} ";
			res = res + "{it : " + _it.ToString() + "} ";
			res = res + "{th : " + _th.ToString() + "} ";
			res = res + "{zh_cn : " + _zh_cn.ToString() + "} ";
			res = res + "{zh_tw : " + _zh_tw.ToString() + "} ";
			res = res + "{pt : " + _pt.ToString() + "} ";
			return res;
			}
		}
}
