/*
 * Central UI and input hub for the AR scene: it handles menu, help, language, flashlight and
 * screenshot buttons, submits activation codes to a server, and keeps the pressed-button flags and
 * current tracked model that AnimatorController reads each frame. CustomEventHandler writes the
 * current model through setCurrentGameObject, while Update counts active Vuforia trackables to
 * decide whether the joystick panel may show. Several actions end by changing PlayerPrefs and
 * reloading scene 0, so any state not stored there starts over.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Mgl;
using Vuforia;

public class ButtonController : MonoBehaviour {

    private Button Button;
    private bool mFlashEnable;
    private Mgl.I18n i18n = Mgl.I18n.Instance;
    public Canvas canvasHelp;
    public Canvas canvasMenu;
    public Canvas canvasActivate;
    public GameObject panelScreenshotBackground;
    public GameObject panelScreenshot;
    public GameObject panelError;
    public GameObject panelJoystick;
    public GameObject panelLoading;
    public GameObject allUI;
    public Button lights;
    public AudioClip shot;
    public Sprite spriteClose;
    private Activate activate;
    public bool pressedButtonA;
    public bool pressedButtonB;
    public bool pressedButtonC;
    public bool pressedButtonD;
    private NativeShare nativeShare;
    private ScreenCapture screenCapture;
    private CaptureAndSave snapShot;
    private bool gamePad = false;
    GameObject currentObject;

    private int visibleObjectCount = 0;

    void Start () {
        activate = GetComponent<Activate>();
        snapShot = FindObjectOfType<CaptureAndSave>();
        screenCapture = GetComponent<ScreenCapture>();

        // The torch is switched on and straight off only to learn whether the device supports it;
        // a false result hides the light button.
        bool result = CameraDevice.Instance.SetFlashTorchMode(true);
        CameraDevice.Instance.SetFlashTorchMode(false);

        if (!result)
        {
            lights.gameObject.SetActive(false);
        }
    }

    public void click_Play() {
        // Help opens automatically only while run_count is missing or 0; setting it to 1 keeps
        // later plays from reopening it.
        if(!PlayerPrefs.HasKey("run_count") || PlayerPrefs.GetInt("run_count") == 0) {
            canvasHelp.gameObject.SetActive(true);
            PlayerPrefs.SetInt("run_count", 1);
        }
        canvasMenu.gameObject.SetActive(false);
    }

    public void click_Kill()
    {
        // Wiping every key also removes activate and activate_code written by
        // Activate.setActivate, so after the reload isActivated returns false, and run_count and
        // user_locale are gone too.
        PlayerPrefs.DeleteAll();
        panelLoading.SetActive(true);
        SceneManager.LoadScene(0);
    }

    public void click_SubmitActivate(InputField Input)
    {
        StartCoroutine(sendActivate(Input));
    }

    public void click_ToggleFlashlight() {
        if (!mFlashEnable) {
            CameraDevice.Instance.SetFlashTorchMode(true);
            mFlashEnable = true;
        }
        else {
            CameraDevice.Instance.SetFlashTorchMode(false);
            mFlashEnable = false;
        }
    }

    public void click_GotoSite() {
        Application.OpenURL("http://site.example/" + i18n.__("site_prefix") + "/demo/");
    }

    public void click_ToggleHelp() {
        // The button to restyle is taken from the EventSystem's current selection, so this must be
        // invoked from a UI Button click.
        Button = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.GetComponent<Button>();
        if (canvasHelp.gameObject.activeSelf) {
            canvasHelp.gameObject.SetActive(false);
            Button.image.overrideSprite = null;
        }
        else {
            canvasHelp.gameObject.SetActive(true);
            Button.image.overrideSprite = spriteClose;
        }
    }

    public void click_ToggleLanguage(string locale) {
        // Unknown locales are ignored; a known one is saved to user_locale, I18n.InitConfig is
        // called and scene 0 is reloaded so Start methods such as I18nController's set every label
        // again.
        if (I18n.isLocaleExist(locale)) {
            panelLoading.SetActive(true);
            PlayerPrefs.SetString("user_locale", locale);
            I18n.InitConfig();
            SceneManager.LoadScene(0);
        }
    }

    public void click_TakeScreenshot()
    {
        AudioSource sound = GetComponent<AudioSource>();
        sound.clip = shot;
        sound.Play();

        StartCoroutine(doScreenshot());
    }

    public void click_TakeScreenshot_3()
    {
        AudioSource sound = GetComponent<AudioSource>();
        sound.clip = shot;
        sound.Play();

        // The UI is hidden so it is not captured; OnScreenShot turns it back on when the capture
        // event arrives.
        allUI.SetActive(false);

        snapShot.GetFullScreenShot();
    }

    void OnEnable()
    {
        CaptureAndSaveEventListener.onScreenShotInvoker += OnScreenShot;
    }

    void OnDisable()
    {
        CaptureAndSaveEventListener.onScreenShotInvoker -= OnScreenShot;
    }

    void OnScreenShot(Texture2D tex2D)
    {
        allUI.SetActive(true);

        // The watermarked texture is what gets saved to the gallery and placed in the preview,
        // which click_ShareScreenshot later shares.
        tex2D = screenCapture.AddWatermark(tex2D);

        snapShot.SaveTextureToGallery(tex2D);

        panelScreenshot.GetComponentInChildren<RawImage>().texture = tex2D;

        panelScreenshotBackground.SetActive(true);
    }

    public void click_ShareScreenshot()
    {
        nativeShare = new NativeShare();
        // Shares whatever texture the preview RawImage holds, set by doScreenshot or OnScreenShot,
        // whichever ran last.
        nativeShare.AddFile((Texture2D)panelScreenshot.GetComponentInChildren<RawImage>().texture).Share();
    }

    IEnumerator doScreenshot(){
        screenCapture = GetComponent<ScreenCapture>();
        screenCapture.SaveScreenshot();
        // Yields a zero-second wait before reading lastScreenshot, so the preview is filled on a
        // later frame rather than straight after SaveScreenshot.
        yield return new WaitForSeconds(0f);
        panelScreenshot.GetComponentInChildren<RawImage>().texture = screenCapture.lastScreenshot;
        panelScreenshotBackground.SetActive(true);
    }

    IEnumerator sendActivate(InputField Input){
        Input.interactable = false;

        // Input and button stay disabled for the whole request, with the label switched to the
        // checking text, so the code cannot be resubmitted until the response arrives.
        Button = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.GetComponent<Button>();
        Text text = Button.GetComponentInChildren<Text>();
        text.text = i18n.__("btn_activate_check");
        Button.interactable = false;

        DeviceType deviceType = SystemInfo.deviceType;
        string deviceTypeName = deviceType.ToString();

        // Collect information about the environment
        yield return new WaitForEndOfFrame();

        // Create a form object for sending activation data to the server
        WWWForm form = new WWWForm();

        // Assign the form variables
        form.AddField("action", "activate");
        form.AddField("uid", SystemInfo.deviceUniqueIdentifier);
        form.AddField("device_os", SystemInfo.operatingSystem);
        form.AddField("device_name", SystemInfo.deviceName);
        form.AddField("device_type", deviceTypeName);
        form.AddField("device_model", SystemInfo.deviceModel);
        form.AddField("code", Input.text);
        form.AddField("product", Application.productName);

        // POST the data to the server
        WWW w = new WWW("http://apps.example", form);
        yield return w;

        Input.interactable = true;
        Button.interactable = true;
        text.text = i18n.__("btn_activate");

        Text textError = panelError.GetComponentInChildren<Text>();

        // A transport error always maps to key str_code_error_0, whatever the server would have
        // said.
        if (!string.IsNullOrEmpty(w.error)) {
            // если ошибка при передаче запроса на сервер. От фонаря
            textError.text = i18n.__("str_code_error_" + "0");
            panelError.SetActive(true);
        }
        else {
            ServerResponse Response = JsonUtility.FromJson<ServerResponse>(w.text);
            // The server's error number is appended to the key, e.g. error 3 gives
            // str_code_error_3; a JSON reply without an error field leaves it 0.
            if (Response.status == false) {
                // если сервер выдал ошибку, что код неверен или уже использован
                textError.text = i18n.__("str_code_error_" + Response.error);
                panelError.SetActive(true);
            } else {
                // если все хорошо, то
                activate.setActivate(Input.text);
                // Activation was stored just above, so after the reload of scene 0 ActivateButton
                // and CustomEventHandler see isActivated as true.
                panelError.SetActive(false);
                panelLoading.SetActive(true);
                SceneManager.LoadScene(0);
            }
        }
    }

    public void actionPressButton(string name)
    {
        // Names other than A to D are ignored; a flag stays true until actionLeaveButton receives
        // the same name, so AnimatorController sees a held press every frame.
        if (name == "A"){
            pressedButtonA = true;
        }
        else if (name == "B"){
            pressedButtonB = true;
        }
        else if (name == "C"){
            pressedButtonC = true;
        }
        else if (name == "D"){
            pressedButtonD = true;
        }
    }

    public void actionLeaveButton(string name)
    {
        if (name == "A")
        {
            pressedButtonA = false;
        }
        else if (name == "B")
        {
            pressedButtonB = false;
        }
        else if (name == "C")
        {
            pressedButtonC = false;
        }
        else if (name == "D")
        {
            pressedButtonD = false;
        }
    }

    public GameObject getCurrentGameObject() {
        return currentObject;
    }

    public int getVisibleObjectCount()
    {
        return visibleObjectCount;
    }

    public void setCurrentGameObject(GameObject g, bool GamePad)
    {
        currentObject = g;
        gamePad = GamePad;
    }

    void Update () {

        //Получение активных таргетов
        StateManager sm = TrackerManager.Instance.GetStateManager();
        IEnumerable<TrackableBehaviour> tbs = sm.GetActiveTrackableBehaviours();

        visibleObjectCount = 0;
        foreach (TrackableBehaviour tb in tbs)
        {
            visibleObjectCount++;
        }

        // With exactly one trackable the panel is shown only if gamePad is true; if it is false
        // the panel keeps its previous state rather than being hidden.
        if (getVisibleObjectCount() != 1) {
            panelJoystick.SetActive(false);
        }
        else {
            if (gamePad) {
                panelJoystick.SetActive(true);
            }
        }

        if (Application.platform == RuntimePlatform.Android)
        {
            // GetKey is true on every frame the key is held; on Android the back key moves the
            // activity to the background instead of quitting.
            if (Input.GetKey(KeyCode.Escape))
            {
                AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
                activity.Call<bool>("moveTaskToBack", true);
            }
        }
	}

    // Awake is called when the script instance is being loaded
    void Awake()
    {
        
    }
}
