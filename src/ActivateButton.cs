using UnityEngine;
using UnityEngine.UI;

public class ActivateButton : MonoBehaviour {

    private const int padding = 70;

    Activate activate;

    public GameObject panelButton;
    public GameObject btnActivate;
    public Text textVersion;

    void Start () {
        // Находим компонент активации
        activate = GetComponent<Activate>();

        if (activate.isActivated()) {
            btnActivate.SetActive(false);
            moveUp(panelButton);
        }

        // Установка версии в интерфейс
        textVersion.text = Application.version;

    }

    private void moveUp(GameObject obj) {
        // Находим позиции кнопки
        Vector3 pos = obj.transform.localPosition;

        // Меняем позицию кнопки относительного её родителя
        pos.y = pos.y + padding;
        obj.transform.localPosition = pos;
    }
}
