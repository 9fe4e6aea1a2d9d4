/*
 * At startup, the plugin registry is started and the level at build index 1 is loaded. With the
 * flag set, loading waits until ApkExpansionFiles reports the "ApkExpansion" module through the
 * delegate callback; otherwise the callback is invoked at once.
 */
using UnityEngine;
using miberen;
using galrerel;

public class ExpansionLoader : MonoBehaviour, ApkExpansionFiles.Delegate {

    private bool useExpansionFile = true;

	// Use this for initialization
	void Start () {
        PluginRegistry.Startup();
        if (useExpansionFile)
        {
            LoadExpansionFile();
        }
        else
        {
            LoadApk();        
        }
	}
	
    private void LoadExpansionFile()
    {
        // The delegate is added before Init and the load call, so the completion callback cannot
        // be missed.
        ApkExpansionFiles.Instance.AddDelegate(this);
        ApkExpansionFiles.Instance.Init();
        ApkExpansionFiles.Instance.LoadExpansionFiles("ApkExpansion");
    }

    private void LoadApk()
    {
        OnExpansionFileLoaded("ApkExpansion");
    }

    public void OnExpansionFileLoaded(string moduleIdentifier) {
        Application.LoadLevel(1);
    }
}
