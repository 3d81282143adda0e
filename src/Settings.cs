/*
 * Holds the player's settings and saves them to a binary file: music and effects volume and mute,
 * a frame-rate cap for battery saving, screen sleep, a black overlay whose opacity follows a
 * slider, and the quality level. Awake finds the confirm dialog and loads saved values if the file
 * exists. It then applies the quality level, and LoadedSettings pushes every field into the audio
 * sources, sliders and toggle images. After that, UI callbacks change one setting at a time. While
 * isStarting is true, the slider handlers never flip mute or overlay state. Settings are written
 * on application quit.
 */
using UnityEngine;
using UnityEngine.UI;

public class Settings : MonoBehaviour {

    Confirms confirm;

    [SerializeField] AudioSource asBGM, asSFX;
    [SerializeField] Slider sliderBGM, sliderSFX, sliderBurn;

    [SerializeField] Image toggleBGM, toggleSFX, toggleBattery, toggleScreenSleep, toggleBurn, burnInImage;

    [SerializeField] Text graphicsText, batteryText, ScreenSleepText;

    float volBGM = 0.5f;
    float volSFX = 0.5f;
    /// <summary>
    /// Only screenSleep starts true; the other four flags default to false until a save file
    /// overrides them.
    /// </summary>
    bool muteBGM, muteSFX, batterySave, burnUse, screenSleep = true;

    // Burn-in
    float burnValue;

    /// <summary>
    /// Stays true until LoadedSettings finishes, so slider handlers triggered while the saved
    /// values are being applied leave the mute and overlay flags as loaded.
    /// </summary>
    bool isStarting = true;

    int graphicsLevel = 5;
    /// <summary>
    /// Six labels indexed by graphicsLevel, which is kept in 0–5 to match.
    /// </summary>
    string[] graphics = new string[]{ "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };

    void Awake(){
        confirm = GameObject.Find("Canvas").transform.Find("UI/Confirms").GetComponent<Confirms>();

        // -1 restores the platform's default frame rate; ToggleBatterySave may replace it with a
        // 60 cap once the loaded settings are applied.
        Application.targetFrameRate = -1;
        if(IO.FileExist("settings_data.bin")){
            Load_Settings();
        }
        // Runs whether or not a save exists, so a first launch uses the default level 5.
        SetGraphicsLevel();
        LoadedSettings();
    }

    void Update(){
        if(Input.GetKeyDown(KeyCode.Escape)){
            ConfirmQuitGame();
        }
    }

    void LoadedSettings(){
        asBGM.volume = volBGM;
        asSFX.volume = volSFX;
        sliderBGM.value = volBGM;
        sliderSFX.value = volSFX;
        toggleBGM.enabled = muteBGM;
        toggleSFX.enabled = muteSFX;
        asBGM.enabled = !muteBGM;
        asSFX.enabled = !muteSFX;

        sliderBurn.value = burnValue;
        toggleBurn.enabled = burnUse;
        // The overlay is pure black, with burnValue as alpha; for example, 0.3 darkens the screen
        // by 30%.
        burnInImage.color =  new Color(0f, 0f, 0f, burnValue);
        burnInImage.enabled = burnUse;
        
        // Passing false applies the loaded flag to the label, image and frame rate without
        // inverting it.
        ToggleBatterySave(false);
        ToggleScreenSleep(false);

        isStarting = false;
    }

    public void SetMusicVolume(){
        volBGM = sliderBGM.value;
        asBGM.volume = volBGM;

        // Flips mute when the slider reaches zero while unmuted, or rises above zero while muted.
        // For example, dragging to 0 with muteBGM false mutes and disables the music source.
        if(volBGM == 0f && !muteBGM || (volBGM > 0f && muteBGM)){
            if(!isStarting)
                ToggleMuteMusic(true);
        }
    }
    public void SetSFXVolume(){
        volSFX = sliderSFX.value;
        asSFX.volume = volSFX;

        if(volSFX == 0f && !muteSFX || (volSFX > 0f && muteSFX)){
            if(!isStarting)
                ToggleMuteSFX(true);
        }
    }

    /// <summary>
    /// With fromToggle true the flag is inverted first; with false the current flag is only
    /// reflected in the toggle image and audio source.
    /// </summary>
    public void ToggleMuteMusic(bool fromToggle){
        if(fromToggle){
            muteBGM = !muteBGM;
        }
        toggleBGM.enabled = muteBGM;
        asBGM.enabled = !muteBGM;
    }
    public void ToggleMuteSFX(bool fromToggle){
        if(fromToggle){
            muteSFX = !muteSFX;
        }
        toggleSFX.enabled = muteSFX;
        asSFX.enabled = !muteSFX;
    }
    /// <summary>
    /// When batterySave is on, the frame rate is capped at 60; when it is off, -1 hands the rate
    /// back to the platform default.
    /// </summary>
    public void ToggleBatterySave(bool fromToggle){
        if(fromToggle){
            batterySave = !batterySave;
    }
        toggleBattery.enabled = batterySave;
        if(batterySave){
            batteryText.text = "ON";
            Application.targetFrameRate = 60;
        }
        else{
            batteryText.text = "OFF";
            Application.targetFrameRate = -1;
        }
    }
    /// <summary>
    /// "ON" means the screen is kept awake with NeverSleep; "OFF" returns to the device's own
    /// timeout.
    /// </summary>
    public void ToggleScreenSleep(bool fromToggle){
        if(fromToggle){
            screenSleep = !screenSleep;
    }
        toggleScreenSleep.enabled = screenSleep;
        if(screenSleep){
            ScreenSleepText.text = "ON";
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }
        else{
            ScreenSleepText.text = "OFF";
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
        }
    }

    public void SetBurnIn(){
        burnValue = sliderBurn.value;
        burnInImage.color =  new Color(0f, 0f, 0f, burnValue);
        // Mirrors the volume rule in reverse: reaching zero turns the overlay off, and rising
        // above zero turns it on.
        if(burnValue == 0f && burnUse || (burnValue > 0f && !burnUse)){
            if(!isStarting){
                ToggleBurn(true);
            }
        }
    }
    public void ToggleBurn(bool fromToggle){
        if(fromToggle){
            burnUse = !burnUse;
        }
        burnInImage.enabled = burnUse;
        toggleBurn.enabled = burnUse;
    }

    public void ConfirmQuitGame(){
        confirm.Setup("Do you really want to quit the game?");
        // Adds a listener on every call; Confirms.CancelConfirm clears them when the dialog closes.
        confirm.buttonAccept.onClick.AddListener(QuitGame);
    }

    public void ChangeGraphicsLevel(int step){
        // step is +1 or -1; the clamp keeps the index inside the six entries of graphics.
        graphicsLevel += step;
        graphicsLevel = Mathf.Clamp(graphicsLevel, 0, 5);
        SetGraphicsLevel();
    }
    /// <summary>
    /// Uses graphicsLevel directly as an index, both for Unity's quality levels and for the labels,
    /// so it must lie in 0–5; loaded values are applied as saved.
    /// </summary>
    void SetGraphicsLevel(){
        QualitySettings.SetQualityLevel(graphicsLevel);
        graphicsText.text = graphics[graphicsLevel];
    }

    /// <summary>
    /// Closes the dialog, which also clears its listeners, before the application exits.
    /// </summary>
    void QuitGame(){
        confirm.CancelConfirm();
        Application.Quit();
    }

    public void OpenUrl(string url){
        Application.OpenURL(url);
    }

    void OnApplicationQuit(){
        Save_Settings();
    }

    /// <summary>
    /// Called on quit, and also public for explicit saves; each field maps one-to-one onto
    /// SettingsData.
    /// </summary>
    public void Save_Settings(){
        SettingsData data = new SettingsData(){
            volBGM_data = volBGM,
            volSFX_data = volSFX,
            muteBGM_data = muteBGM,
            muteSFX_data = muteSFX,
            graphicsLevel_data = graphicsLevel,
            batterSave_data = batterySave,
            burnValue_data = burnValue,
            burnUse_data = burnUse,
            screenSleep_data = screenSleep
        };
        IO.Save(data, "settings_data.bin");
    }
    /// <summary>
    /// Only assigns fields; Awake then applies them through SetGraphicsLevel and LoadedSettings.
    /// </summary>
    void Load_Settings(){
        SettingsData data = IO.Load<SettingsData>("settings_data.bin");
        volBGM = data.volBGM_data;
        volSFX = data.volSFX_data;
        muteBGM = data.muteBGM_data;
        muteSFX = data.muteSFX_data;
        graphicsLevel = data.graphicsLevel_data;
        batterySave = data.batterSave_data;
        burnValue = data.burnValue_data;
        burnUse = data.burnUse_data;
        screenSleep = data.screenSleep_data;
    }
}

/// <summary>
/// Serializable snapshot of the nine settings fields, written to and read from settings_data.bin.
/// </summary>
[System.Serializable]
public class SettingsData{
    public float volBGM_data, volSFX_data;
    public bool muteBGM_data, muteSFX_data;

    public int graphicsLevel_data;
    public bool batterSave_data;

    public float burnValue_data;
    public bool burnUse_data;

    public bool screenSleep_data;
}
