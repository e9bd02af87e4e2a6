/*
 * A pause screen where enabling the object pauses the game and disabling it resumes. Each time it
 * opens, it reloads name, cash and XP progress from the VehiclesManager's PlayerStatus. The scene
 * buttons save game files before loading, and the name editor also applies the name to every
 * vehicle's number plate.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class PauseMenu : MonoBehaviour
{
    [SerializeField] VehiclesManager VehiclesManagerScript;
    [SerializeField] Text PlayerCashText;
    [SerializeField] Text PlayerNameText;

    int CurrXPLevel;
    [SerializeField] Text CurrXPLevelText;
    int TargetXPLevelEndPoint;
    [SerializeField] Text TargetXPLevelEndPointText;
    int CurrProgressInTargetXPLevel;
    [SerializeField] Text CurrProgressInTargetXPLevelText;
    int TargetXpLevel;
    int MaxXPLevel = 50;
    /// <summary>
    /// XP span per level; the end point of a target level is level times this, e.g. target 4 ends
    /// at 4000.
    /// </summary>
    int XPLevelIncreament = 1000;
    [SerializeField] Image PlayerXPBar;



    [SerializeField] Button EditPlayerNameButt;
    [SerializeField] GameObject EditPlayerNameMenuObj;
    [SerializeField] InputField EditPlayerNameInpField;
    [SerializeField] Button SavePlayerNameButt;

    [SerializeField] Button OpenGarageSceneButton;
    [SerializeField] Button OpenMainMenuButton;

    [SerializeField] Button SettingsMenuButton;
    [SerializeField] GameObject SettingsMenu;
    [SerializeField] Button CloseMenuButton;

    [SerializeField] GameObject LoadingScreenSign;

    void OnEnable()
    {
        UpdatePlayerStats();

        AudioListener.pause = true;
        // A time scale of 0 stops scaled time and physics while the menu is shown.
        Time.timeScale = 0;
    }
    void OnDisable()
    {
        // Resets to 1 rather than any earlier scale; Unity also calls OnDisable when the object is
        // destroyed on a scene load, so the game does not stay frozen.
        Time.timeScale = 1.0f;
        AudioListener.pause = false;
    }
    void Start()
    {
        OpenGarageSceneButton.onClick.AddListener(() => LoadCustomizationScene());
        OpenMainMenuButton.onClick.AddListener(() => LoadMainMenuScene());
        SettingsMenuButton.onClick.AddListener(() => OpenSettingsMenu());
        EditPlayerNameButt.onClick.AddListener(() => OpenPlayerNameMenu());
        SavePlayerNameButt.onClick.AddListener(() => SavePlayerName());
        CloseMenuButton.onClick.AddListener(() => CloseThisMenu());
    }
    void LoadCustomizationScene()
    {
        // The loading sign is switched on before the save and the blocking scene load.
        LoadingScreenSign.SetActive(true);
        VehiclesManagerScript.SaveGameFiles();
        SceneManager.LoadScene("Customization");
    }
    void LoadMainMenuScene()
    {
        LoadingScreenSign.SetActive(true);
        VehiclesManagerScript.SaveGameFiles();
        SceneManager.LoadScene("MainMenu");
    }
    void OpenSettingsMenu()
    {
        SettingsMenu.SetActive(true);
    }
    void OpenPlayerNameMenu()
    {
        EditPlayerNameMenuObj.SetActive(true);
    }
    public void SavePlayerName()
    { 
        EditPlayerNameMenuObj.SetActive(false);
        PlayerNameText.text = EditPlayerNameInpField.text;
        VehiclesManagerScript.SetAllVehiclesNumberPlates(EditPlayerNameInpField.text);
    }
    void UpdatePlayerStats()
    {
        PlayerStatus MyPlayerStatus = VehiclesManagerScript.PlayerStatusFile;
        //Update the player name
        PlayerNameText.text = MyPlayerStatus.playerName;
       
        int pCash = MyPlayerStatus.playerCash;
        // The n0 format adds the current culture's group separators and no decimals, e.g. 1234567
        // shows as $1,234,567.
        PlayerCashText.text = "$" + pCash.ToString("n0");

        //Update the XP Amuonts
        CurrXPLevel = MyPlayerStatus.playerCurrXPLevel;
        CurrXPLevelText.text = CurrXPLevel.ToString();
        // For level 3, the target is 4 and the end point 4000.
        TargetXpLevel = CurrXPLevel + 1;
        TargetXPLevelEndPoint = TargetXpLevel * XPLevelIncreament;
        TargetXPLevelEndPointText.text = TargetXPLevelEndPoint.ToString();
        CurrProgressInTargetXPLevel = MyPlayerStatus.currProgressInTargetXPLevel;
        CurrProgressInTargetXPLevelText.text = CurrProgressInTargetXPLevel.ToString();
        // The float cast avoids integer division, which would give 0; 1000 of 4000 fills 0.25, and
        // Clamp01 caps progress above the end point at a full bar.
        PlayerXPBar .fillAmount = Mathf.Clamp01((float)CurrProgressInTargetXPLevel / TargetXPLevelEndPoint);
    }
    void CloseThisMenu()
    {
        this.gameObject.SetActive(false);
    }
}
