/*
 * Holds the sound, music and service switches as static flags, loads them from Rms in init, and
 * drives a settings panel whose toggles flip the flags, save them and refresh the panel. Each
 * toggle row shows child 1 in the on state and child 0 in the off state. init must run before any
 * music toggle, because it fills the static mainMusic source those toggles enable and disable.
 * Toggles also play click sound 15 through MainUI.sound, and the language toggle reloads AllText
 * and the map name.
 */
using DigitalRuby.SoundManagerNamespace;
using SA.Common.Pattern;
using UnityEngine;
using UnityEngine.UI;

public class Setting : MonoBehaviour {
    /// <summary>
    /// Static so other scripts read them directly, e.g. SoundMn.PlaySound checks isSoundOff.
    /// </summary>
    public static bool isSoundOff, isMusicOff, isServiceOff;
    private Transform sound, music, language, service;
    private static AudioSource mainMusic;

    public static void init() {
        mainMusic = GameObject.Find("Main Camera").GetComponent<AudioSource>();
        isSoundOff = Rms.loadRMSInt("soundOff") == 1;
        isMusicOff = Rms.loadRMSInt("musicOff") == 1;
        // Sound and music are off only when stored as 1; service is off only when stored as -1,
        // and serviceOn writes 1.
        isServiceOff = Rms.loadRMSInt("serviceOff") == -1;
        if (isMusicOff) {
            mainMusic.enabled = false;
        }
        else {
            mainMusic.enabled = true;
        }
    }

    public void serviceOn() {
        // When offline, a five-second hint is shown and no flag or panel state changes.
        if (Application.internetReachability == NetworkReachability.NotReachable) {
            MainUI.main.GetComponent<MainUI>().setHint(AllText.internet, 5f);
            return;
        }
        // Handlers are hooked once however often a connect is attempted, and unhooked when the panel
        // goes.
        if (!Singleton<UM_GameServiceManager>.HasInstance || !Singleton<UM_GameServiceManager>.Instance.IsConnected) {
            UM_GameServiceManager.OnPlayerConnected -= OnPlayerConnected;
            UM_GameServiceManager.OnPlayerDisconnected -= OnPlayerDisconnected;
            UM_GameServiceManager.OnPlayerConnected += OnPlayerConnected;
            UM_GameServiceManager.OnPlayerDisconnected += OnPlayerDisconnected;            
            // Connect is skipped when an instance is already connected, yet the popup and the on
            // state below are still applied.
            Singleton<UM_GameServiceManager>.Instance.Connect();
        }

        MNPopup popup = new MNPopup("Message", AllText.serviceAsk);
        popup.AddAction("Exit game", () =>
        {
            Application.Quit();
        });
        popup.AddAction("Close", () =>
        {
            Debug.Log("action 2 action callback");
        });
        popup.AddDismissListener(() =>
        {
            Debug.Log("dismiss listener");
        });

        popup.Show();
        service.GetChild(1).gameObject.SetActive(true);
        service.GetChild(0).gameObject.SetActive(false);
        isServiceOff = false;
        MainUI.sound.PlaySound(15);
        Rms.saveRMSInt("serviceOff", 1);
    }

    void OnPlayerDisconnected() {
    }

    void OnPlayerConnected() {
    }

    /// <summary>
    /// Static events would otherwise keep delegates to this destroyed component.
    /// </summary>
    void OnDestroy() {
        UM_GameServiceManager.OnPlayerConnected -= OnPlayerConnected;
        UM_GameServiceManager.OnPlayerDisconnected -= OnPlayerDisconnected;
    }

    public void serviceOff() {
        service.GetChild(1).gameObject.SetActive(false);
        service.GetChild(0).gameObject.SetActive(true);
        // Disconnect runs whether or not a connection was ever made.
        Singleton<UM_GameServiceManager>.Instance.Disconnect();
        isServiceOff = true;
        MainUI.sound.PlaySound(15);
        Rms.saveRMSInt("serviceOff", -1);
    }
	/// <summary>
	/// Mirrors the static flags into the panel, so init must have loaded them first for saved
	/// choices to show.
	/// </summary>
	void Start () {
        sound = transform.Find("Canvas/Main/Sound");
        music = transform.Find("Canvas/Main/Music");
        service = transform.Find("Canvas/Main/Service");
        language = transform.Find("Canvas/Main/Language");
        if (isSoundOff) {
            sound.GetChild(1).gameObject.SetActive(false);
            sound.GetChild(0).gameObject.SetActive(true);
        }
        else {
            sound.GetChild(1).gameObject.SetActive(true);
            sound.GetChild(0).gameObject.SetActive(false);
        }
        if (isMusicOff) {
            music.GetChild(1).gameObject.SetActive(false);
            music.GetChild(0).gameObject.SetActive(true);
        }
        else {
            music.GetChild(1).gameObject.SetActive(true);
            music.GetChild(0).gameObject.SetActive(false);
        }

        // Each service state child holds two platform variants: sub-child 1 on Android, sub-child
        // 0 elsewhere.
        if (Application.platform == RuntimePlatform.Android) {
            service.GetChild(0).GetChild(1).gameObject.SetActive(true);
            service.GetChild(0).GetChild(0).gameObject.SetActive(false);
            service.GetChild(1).GetChild(1).gameObject.SetActive(true);
            service.GetChild(1).GetChild(0).gameObject.SetActive(false); 
        }
        else {
            service.GetChild(0).GetChild(1).gameObject.SetActive(false);
            service.GetChild(0).GetChild(0).gameObject.SetActive(true);
            service.GetChild(1).GetChild(1).gameObject.SetActive(false);
            service.GetChild(1).GetChild(0).gameObject.SetActive(true);
        }

        if (isServiceOff) {
            service.GetChild(1).gameObject.SetActive(false);
            service.GetChild(0).gameObject.SetActive(true);
        }
        else {
            service.GetChild(1).gameObject.SetActive(true);
            service.GetChild(0).gameObject.SetActive(false);
        }
        // Any language value other than 0 or 1 leaves the label as it is.
        if (AllText.language == 1) {
            language.GetChild(1).GetChild(0).GetComponent<Text>().text = "English";
        }
        if (AllText.language == 0) {
            language.GetChild(1).GetChild(0).GetComponent<Text>().text = "Vietnamese";
        }
        if (Application.platform == RuntimePlatform.Android)
            service.GetChild(2).GetComponent<Text>().text = "PLAY GAME LOGIN";
        else
            service.GetChild(2).GetComponent<Text>().text = "GAME CENTER LOGIN";
    }
	
	void Update () {
	
	}

    public void musicOn() {
        music.GetChild(1).gameObject.SetActive(true);
        music.GetChild(0).gameObject.SetActive(false);
        // This needs init to have run, since mainMusic is set there.
        mainMusic.enabled = true;
        isMusicOff = false;
        MainUI.sound.PlaySound(15);
        Rms.saveRMSInt("musicOff", -1);
    }

    public void musicOff() {
        music.GetChild(1).gameObject.SetActive(false);
        music.GetChild(0).gameObject.SetActive(true);
        mainMusic.enabled = false;
        isMusicOff = true;
        MainUI.sound.PlaySound(15);
        Rms.saveRMSInt("musicOff", 1);
    }

    public void soundOn() {
        sound.GetChild(1).gameObject.SetActive(true);
        sound.GetChild(0).gameObject.SetActive(false);
        isSoundOff = false;
        // The flag is cleared first, so this click is heard; in soundOff the flag is set first,
        // and PlaySound returns without a sound.
        MainUI.sound.PlaySound(15);
        Rms.saveRMSInt("soundOff", -1);
    }

    public void soundOff() {
        sound.GetChild(1).gameObject.SetActive(false);
        sound.GetChild(0).gameObject.SetActive(true);
        isSoundOff = true;
        MainUI.sound.PlaySound(15);
        Rms.saveRMSInt("soundOff", 1);
    }

    public void changeLanguage() {
        if (AllText.language == 1) {
            AllText.language = 0;
            // Language 0 is saved as 0, but language 1 is saved as -1.
            Rms.saveRMSInt("language", 0);
            AllText.init();
            language.GetChild(1).GetChild(0).GetComponent<Text>().text = "Vietnamese";
        }
        else if (AllText.language == 0) {
            AllText.language = 1;
            Rms.saveRMSInt("language", -1);
            AllText.init();
            language.GetChild(1).GetChild(0).GetComponent<Text>().text = "English";
        }
        // Runs even when the language was neither 0 nor 1 and nothing changed.
        GameObject.Find("Main").GetComponent<MainUI>().setRetMapName();
    }

    public void close() {
        // Hides only this panel; flags and saved values stay as set.
        gameObject.SetActive(false);        
    }
}
