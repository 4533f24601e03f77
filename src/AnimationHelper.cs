/*
 * Plays or skips an intro animation before showing a menu object. Awake reads a session flag. When
 * it is set, Awake turns off the menu's Animator and zeroes layers 1 and 2 on this object's
 * Animator. Otherwise it hides the menu until OnAnimationFinish shows it again and sets the flag.
 */
using UnityEngine;
using UnityEngine.UI;
public class AnimationHelper : MonoBehaviour
{
    [SerializeField]
    private GameObject _refAppMenu;

    private void Awake()
    {
        if (SessionValues.IsLogoAnimationPlayed)
        {
            _refAppMenu.GetComponent<Animator>().enabled = false;
            GetComponent<Animator>().SetLayerWeight(1, 0);
            GetComponent<Animator>().SetLayerWeight(2, 0);
        }
        else
        {
            _refAppMenu.SetActive(false);
            // The menu's alpha starts at 0, so it stays invisible after OnAnimationFinish
            // activates it until something raises the alpha.
            _refAppMenu.GetComponent<CanvasGroup>().alpha = 0;
        }
    }

    public void OnAnimationFinish()
    {
        _refAppMenu.SetActive(true);
        ComSessionValues.SetIsAnimationPlayed(true);
    }

    public void FadeOutObject()
    {
        //Fades all images in this object to alpha = 0 in a tenth of a second
        var childs = GetComponentsInChildren<Image>();

        foreach (var currImage in childs)
        {
            currImage.CrossFadeAlpha(0f, 0.1f, true);
        }
    }

    public void FadeInObject()
    {
        var childs = GetComponentsInChildren<Image>();

        foreach (var currImage in childs)
        {
            // The fade-in takes 3 seconds, far slower than the fade-out; the true argument makes
            // the fade ignore Time.timeScale.
            currImage.CrossFadeAlpha(1f, 3f, true);
        }
    }
}
