/*
 * Test component: when debug is ticked, it sets the SecurityUtil key, encrypts str, logs the
 * result and its decryption, then clears the flag so each tick runs once.
 */
using UnityEngine;
using System.Security.Cryptography;

public class STest : MonoBehaviour
{
    public string key;
    public string str;
    public bool debug;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (debug)
        {
            debug = false;
            Fenrirel.SecurityUtil.Key = key;
            string temp = Fenrirel.SecurityUtil.DesEncrypt(str);
            UnityEngine.Debug.Log("加密后:" + temp);
            UnityEngine.Debug.Log("解密后:" + Fenrirel.SecurityUtil.DesDecrypt(temp));
        }
    }
}
