/*
 * Each frame, disables the EventSystem found at Start while ban is true and re-enables it
 * otherwise.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class EventTest : MonoBehaviour
{
	public bool ban;
	private EventSystem _eSystem;
	private void Start()
	{
		this._eSystem = UnityEngine.Object.FindObjectOfType<EventSystem>();
	}
	private void Update()
	{
		if (this._eSystem != null)
		{
			this._eSystem.enabled = !this.ban;
		}
	}
}
