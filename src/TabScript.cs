/*
 * Switches a tab's look by showing one of two images and hiding the other; callers choose which
 * with TabOn or TabOff.
 */
using UnityEngine;
using UnityEngine.UI;

public class TabScript : MonoBehaviour {

	[SerializeField] Image tabOnImage;
    [SerializeField] Image tabOffImage;

    public void TabOn(){
        tabOnImage.gameObject.SetActive(true);
        tabOffImage.gameObject.SetActive(false);
    }

    public void TabOff(){
        tabOffImage.gameObject.SetActive(true);
        tabOnImage.gameObject.SetActive(false);
    }
}
