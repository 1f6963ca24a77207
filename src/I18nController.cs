/*
 * Fills every assigned button label and text field on start with the string i18n.__ returns for a
 * fixed key. Labels change only when Start runs again, as after the scene reload in
 * ButtonController.click_ToggleLanguage.
 */
using UnityEngine;
using UnityEngine.UI;

public class I18nController : MonoBehaviour {

    private Mgl.I18n i18n = Mgl.I18n.Instance;
    Activate activate;

    public Button buttonPlay;
    public Button buttonActivate;
    public Button buttonActivateBlock;
    public Button buttonActivateIndex;
    public Button buttonFriends;
    public Button buttonBack;
    public Button buttonBackLang;
    public Button buttonInstructions;
    public Button buttonSite;
    public Button buttonUpdate;
    public Button buttonRate;
    public Button buttonFeedback;
    public Button buttonHelpFeedback;

    public Text textHeader;
    public Text textHeaderLang;
    public Text textActivation;
    public Text inputCodePlaceholder;
    public Text textHelpHeader;
    public Text textHelpOne;
    public Text textHelpTwo;
    public Text textHelpText;
    public Text textUpdateHeader;

    // Use this for initialization
    void Start () {

        // Находим компонент активации
        activate = GetComponent<Activate>();

        // Элементы интерфейса

        buttonPlay.GetComponentInChildren<Text>().text = i18n.__("btn_play");
        // Three activation buttons share the btn_activate key, the same text sendActivate restores
        // after a request.
        buttonActivate.GetComponentInChildren<Text>().text = i18n.__("btn_activate");
        buttonActivateBlock.GetComponentInChildren<Text>().text = i18n.__("btn_activate");
        buttonActivateIndex.GetComponentInChildren<Text>().text = i18n.__("btn_activate");
        // Each button's label is the first Text that GetComponentInChildren finds under it.
        buttonFriends.GetComponentInChildren<Text>().text = i18n.__("btn_friends");
        buttonBack.GetComponentInChildren<Text>().text = i18n.__("btn_back");
        buttonBackLang.GetComponentInChildren<Text>().text = i18n.__("btn_back");
        buttonInstructions.GetComponentInChildren<Text>().text = i18n.__("btn_instructions");
        buttonUpdate.GetComponentInChildren<Text>().text = i18n.__("btn_update");
        buttonRate.GetComponentInChildren<Text>().text = i18n.__("btn_rate");
        buttonFeedback.GetComponentInChildren<Text>().text = i18n.__("btn_feedback");
        buttonHelpFeedback.GetComponentInChildren<Text>().text = i18n.__("btn_help_feedback");

        // The help header reuses the btn_instructions key rather than a key of its own, so it
        // always matches the instructions button.
        textHelpHeader.text = i18n.__("btn_instructions");
        textHelpText.text = i18n.__("txt_help_text");
        // Every field referenced here must be assigned in the inspector; an unassigned one throws
        // and the labels after it stay unset.
        buttonSite.GetComponentInChildren<Text>().text = i18n.__("btn_site");

        textHeader.text = i18n.__("txt_header");
        textHeaderLang.text = i18n.__("txt_header_lang");
        textActivation.text = i18n.__("txt_activation");
        inputCodePlaceholder.text = i18n.__("txt_code_placeholder");

        textHelpOne.text = i18n.__("txt_help_one");
        textHelpTwo.text = i18n.__("txt_help_two");
        textUpdateHeader.text = i18n.__("txt_update_header");
    }
}
