public delegate void OnAssetLoaded();
