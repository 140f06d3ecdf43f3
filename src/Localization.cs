using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// The game's texts by key, read once from Localization.txt beside the game: a header line, then
/// one "key TAB text" line per key, a text column per Language in enum order. A later line with the
/// same key replaces an earlier one.
/// </summary>
public class Localization {

	/// <summary>
	/// Made by the static initializer, so it exists before any Start subscribes to it.
	/// </summary>
	public static Localization Instance = new Localization();

	/// <summary>
	/// Raised by the currentLanguage setter; the texts on screen subscribe their UpdateText.
	/// </summary>
	public event Action OnChangeLang;

	private static Language m_currentLanguage = Language.ENGLISH;

	private Dictionary<string, string[]> m_texts = new Dictionary<string, string[]>();

	public static Language currentLanguage {
		get {
			return m_currentLanguage;
		}
		set {
			m_currentLanguage = value;
			if (Instance.OnChangeLang != null) {
				Instance.OnChangeLang();
			}
		}
	}

	private Localization() {
		string[] lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Localization.txt"));
		// Line 0 is the header that names the columns.
		for (int i = 1; i < lines.Length; i++) {
			string[] cols = lines[i].Split('\t');
			if (cols.Length > 1) {
				m_texts[cols[0]] = cols;
			}
		}
	}

	/// <summary>
	/// NULL asks for the current language. A key or language the table lacks gives the key itself.
	/// </summary>
	public static string GetText(string key, Language lang = Language.NULL) {
		if (lang == Language.NULL) {
			lang = m_currentLanguage;
		}
		string[] cols;
		int col = (int)lang + 1;
		if (Instance.m_texts.TryGetValue(key, out cols) && col < cols.Length && cols[col].Length > 0) {
			return cols[col];
		}
		return key;
	}
}
