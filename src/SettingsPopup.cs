/*
 * Settings screen that toggles game audio and sends an email through AppSettings. Each audio
 * setter writes the new state to Audio and then redraws the button sprite, the ON/OFF label and
 * its color, and the red bar. The redraw reads Audio's current state, so the view always follows
 * Audio rather than any local field.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using QuataVik;

public class SettingsPopup : Popup {
    [SerializeField] private ScaleDownButton button;
    [SerializeField] private Image buttonImage;

    [SerializeField] private TextMeshProUGUI onOffLabel;
    [SerializeField] private Image redBar;

    [SerializeField] private Sprite audioOnSprite;
    [SerializeField] private Sprite audioOffSprite;
    [SerializeField] private Color audioTextColorOn;
    [SerializeField] private Color audioTextColorOff;


    void Start() {
        UpdateAudioState();
    }

    private void UpdateAudioState() {
        if (Audio.Instance.isAudioOn) {
            buttonImage.sprite = audioOnSprite;
            onOffLabel.text = "ON";
            onOffLabel.color = audioTextColorOn;
            redBar.gameObject.SetActive(false);
        } else {
            buttonImage.sprite = audioOffSprite;
            onOffLabel.text = "OFF";
            onOffLabel.color = audioTextColorOff;
            redBar.gameObject.SetActive(true);
            	
        }
    }

    /// <summary>
    /// Flips whatever Audio currently reports, so the toggle stays correct even if audio was
    /// changed elsewhere.
    /// </summary>
    public void SwitchAudio() {
        if (Audio.Instance.isAudioOn) {
            SetAudioOff();
        } else {
            SetAudioOn();
        }
    }

    public void SetAudioOn() {
        Audio.Instance.SetAudio(true);        
        UpdateAudioState();
    }

    public void SetAudioOff() {
        Audio.Instance.SetAudio(false);
        UpdateAudioState();
    }

    public void SendEmail() {
        AppSettings.Instance.SendEmailToUs();
    }

}
