/*
 * A singleton for the settings canvas, found in the scene or instantiated inactive from its
 * prefab. It lazily caches the "Scaler" child and the PausedUIManager on the same object. Awake
 * only registers the instance and leaves the canvas camera unchanged.
 */
using UnityEngine;

//设置界面（SettingsCanvas上的PausedUIManager）
public class SettingUIPanel : MonoBehaviour {

	private static SettingUIPanel _instance;
	private GameObject _scaler;
	private PausedUIManager _uiManager;

	public static SettingUIPanel Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<SettingUIPanel>();
				if (_instance == null) {
					_instance = Instantiate(ResourceManager.LoadMono<SettingUIPanel>("Prefab/Canvas", ConstConfig.SettingsCanvas));
					_instance.gameObject.SetActive(false);
				}
			}
			return _instance;
		}
	}

	void Awake()
	{
		if (_instance == null) {
			_instance = this;
		}
	}

	public GameObject Scaler {
		get {
			if (_scaler == null) {
				_scaler = transform.Find("Scaler").gameObject;
			}
			return _scaler;
		}
	}

	public PausedUIManager UIManager {
		get {
			if (_uiManager == null) {
				_uiManager = GetComponent<PausedUIManager>();
			}
			return _uiManager;
		}
	}

}
