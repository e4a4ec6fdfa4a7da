/// <summary>
/// Callback given the language code, key and scene name when a key lookup fails.
/// </summary>
public delegate void OnFailedGetKeyDelegate(string languageCode, string key, string sceneName);
