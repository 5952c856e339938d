using UnityEngine;


public class LoadTest : MonoBehaviour
{
    public bool debug = false;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (debug)
        {
            // Cleared first so each toggle of the flag starts exactly one load.
            debug = false;
            // Yields "Prefab/Canvas/CommonCanvas".
            string path = string.Format("{0}/{1}", "Prefab/Canvas", "CommonCanvas");
            AsynResourceLoader.Instance.Load<CommonUIManager>(path, (obj) => { Instantiate(obj); });
        }
    }
}
