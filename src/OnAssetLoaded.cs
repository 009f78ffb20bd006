/// <summary>
/// Parameterless callback that runs once an asset has finished loading.
/// </summary>
public delegate void OnAssetLoaded();
