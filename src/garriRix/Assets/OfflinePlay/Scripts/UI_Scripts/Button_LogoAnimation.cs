/*
 * On Start, loads the logo prefab, parents it here at zero offset and unit scale, and registers it
 * with ThemesUIGamePlay so the theme switch applies. It then plays the Spine animation "cr" once,
 * followed by "xh" on loop.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine;
using Spine.Unity;

public class LogoAnimation : MonoBehaviour 
{
    private GameObject logoAnimation = null;


    private void Start () 
    {
        GameObject logoPrefab = ResourceManager.LoadObject("Prefab", "LogoAnimation") as GameObject;
        logoAnimation = GameObject.Instantiate(logoPrefab);
        logoAnimation.transform.SetParent(transform);
        // SetParent keeps world placement by default, so local scale and position are reset
        // afterward.
        logoAnimation.transform.localScale = Vector3.one;
        logoAnimation.transform.localPosition = Vector3.zero;
        ThemesUIGamePlay.Instance.logo = logoAnimation;
        ThemesUIGamePlay.Instance.SwitchingAniThemes();

        SkeletonAnimation mSkeletonAnimation = logoAnimation.GetComponent<SkeletonAnimation>();
        mSkeletonAnimation.AnimationState.SetAnimation(0, "cr", false);
        // Queued on track 0 so the looping "xh" starts when "cr" finishes.
        mSkeletonAnimation.AnimationState.AddAnimation(0, "xh", true, 0);
    }
	
	private void Update () 
    {
    }
}
