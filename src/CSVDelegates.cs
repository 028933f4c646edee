/// <summary>
/// Row callbacks of SimpleCSV: one row split on commas, and for a stage file its stage number too.
/// </summary>
public delegate void AddDictionary (string[] str);
public delegate void AddDictionaryStage (int stage, string[] str);
