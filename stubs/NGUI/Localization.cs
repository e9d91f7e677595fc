// Stand-in for NGUI (Localization): key -> text tables read from CSV, with a selected language.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
    // Language names, as in the table's header row after "KEY".
    static string[] mLanguages = new string[0];
    static readonly Dictionary<string, string[]> mDictionary = new Dictionary<string, string[]>();
    static string mLanguage;

    /// <summary>The selected language; a table loaded later fills its column.</summary>
    public static string language
    {
        get => mLanguage;
        set => mLanguage = value;
    }

    /// <summary>The text of key in the selected language (or the first column when that language
    /// is not in the table); the key itself when nothing is loaded for it.</summary>
    public static string Get(string key, bool warnIfMissing = true)
    {
        if (string.IsNullOrEmpty(key)) return key;
        if (mDictionary.TryGetValue(key, out var values))
        {
            int index = LanguageIndex();
            if (index >= 0 && index < values.Length && values[index] != null) return values[index];
        }
        return key;
    }

    static int LanguageIndex()
    {
        if (mLanguages.Length == 0) return -1;
        int i = System.Array.IndexOf(mLanguages, mLanguage);
        return i >= 0 ? i : 0;
    }

    /// <summary>Reads a table: a header row "KEY,lang1,lang2..." then one row a key. With merge,
    /// the rows go on top of what is loaded; without, the old table is dropped first.</summary>
    public static bool LoadCSV(TextAsset asset, bool merge = false)
    {
        if (asset == null) return false;
        string text = asset.text;
        if (string.IsNullOrEmpty(text)) return false;
        var rows = ReadCSV(text);
        if (rows.Count == 0 || rows[0].Count < 2) return false;

        var header = rows[0];
        var languages = new string[header.Count - 1];
        for (int i = 1; i < header.Count; i++) languages[i - 1] = header[i].Trim();

        if (!merge) { mDictionary.Clear(); mLanguages = new string[0]; }

        // Map the table's columns onto the known language list, adding new languages.
        var known = new List<string>(mLanguages);
        var columnOf = new int[languages.Length];
        for (int i = 0; i < languages.Length; i++)
        {
            int at = known.IndexOf(languages[i]);
            if (at < 0) { known.Add(languages[i]); at = known.Count - 1; }
            columnOf[i] = at;
        }
        if (known.Count != mLanguages.Length)
        {
            var grown = known.ToArray();
            foreach (var k in new List<string>(mDictionary.Keys))
            {
                var old = mDictionary[k];
                var values = new string[grown.Length];
                System.Array.Copy(old, values, old.Length);
                mDictionary[k] = values;
            }
            mLanguages = grown;
        }
        if (mLanguage == null && mLanguages.Length > 0) mLanguage = mLanguages[0];

        for (int r = 1; r < rows.Count; r++)
        {
            var row = rows[r];
            if (row.Count == 0 || string.IsNullOrEmpty(row[0])) continue;
            string key = row[0];
            if (!mDictionary.TryGetValue(key, out var values))
            {
                values = new string[mLanguages.Length];
                mDictionary[key] = values;
            }
            for (int i = 0; i < languages.Length; i++)
            {
                string v = i + 1 < row.Count ? row[i + 1] : null;
                if (v != null) values[columnOf[i]] = v.Replace("\\n", "\n");
            }
        }
        return true;
    }

    // CSV with quoted fields ("" is a quote; a quoted field may hold commas and line breaks).
    static List<List<string>> ReadCSV(string text)
    {
        var rows = new List<List<string>>();
        var row = new List<string>();
        var field = new StringBuilder();
        bool quoted = false, any = false;
        int i = 0;
        if (text.Length > 0 && text[0] == '\uFEFF') i = 1;
        for (; i < text.Length; i++)
        {
            char c = text[i];
            if (quoted)
            {
                if (c == '"')
                {
                    if (i + 1 < text.Length && text[i + 1] == '"') { field.Append('"'); i++; }
                    else quoted = false;
                }
                else field.Append(c);
                continue;
            }
            if (c == '"' && field.Length == 0) { quoted = true; any = true; }
            else if (c == ',') { row.Add(field.ToString()); field.Clear(); any = true; }
            else if (c == '\r') { }
            else if (c == '\n')
            {
                if (any || field.Length > 0) row.Add(field.ToString());
                if (row.Count > 0) rows.Add(row);
                row = new List<string>(); field.Clear(); any = false;
            }
            else { field.Append(c); any = true; }
        }
        if (any || field.Length > 0) row.Add(field.ToString());
        if (row.Count > 0) rows.Add(row);
        return rows;
    }
}
