using UnityEngine;
using Vuforia;

public class CustomEventHandler : MonoBehaviour, ITrackableEventHandler
{

    private TrackableBehaviour mTrackableBehaviour;
    public GameObject model;
    public bool free = false;
    public bool GamePad = true;
    Activate activate;
    ButtonController buttonController;
    public GameObject activateBlock;
    public int markerCount = 2;


    void Start()
    {
        // Находим компонент в котором указанны переменные PRESSED
        activate = GetComponent<Activate>();
        buttonController = GameObject.Find("ButtonController").GetComponent<ButtonController>();

        mTrackableBehaviour = GetComponent<TrackableBehaviour>();
        if (mTrackableBehaviour)
        {
            mTrackableBehaviour.RegisterTrackableEventHandler(this);
        }

        OnTrackingLost();
    }

    public void OnTrackableStateChanged(
                                    TrackableBehaviour.Status previousStatus,
                                    TrackableBehaviour.Status newStatus)
    {
        
        if (newStatus == TrackableBehaviour.Status.DETECTED ||
            newStatus == TrackableBehaviour.Status.TRACKED)
        {
            // trackable found
            OnTrackingFound();
        }
        else
        {
            // trackable lost
            OnTrackingLost();
        }
    }

    private void OnTrackingFound()
    {
        // Выставляем количество объектов, чтобы библиотека понимала, когда начать отслеживать новые
        VuforiaUnity.SetHint(VuforiaUnity.VuforiaHint.HINT_MAX_SIMULTANEOUS_IMAGE_TARGETS, markerCount);

        // Если activate = true или это игра бесплатная, то показывем модель
        if (free || activate.isActivated()){
            // Показываем объект
            model.SetActive(true);
            // А также обновляем его состояние
            Player PlayerItem = model.GetComponent<Player>();
            if (PlayerItem != null)
            {
                PlayerItem.refresh();
            }
            // Также здесь указываем, что нужно писать компонентам буттон контроллера (например AnimationController)
            buttonController.setCurrentGameObject(model, GamePad);
        }
        else {
            // Показываем блок активатора, если игра не бесплатная и не активированна
            activateBlock.gameObject.SetActive(true);
        }
    }

    private void OnTrackingLost()
    {
        // Выставляем количество объектов на 2, чтобы библиотека искала больше объектов одновремеено
        VuforiaUnity.SetHint(VuforiaUnity.VuforiaHint.HINT_MAX_SIMULTANEOUS_IMAGE_TARGETS, 2);
        // Также скрываем блок активации (для случая, когда отсканировав таргет без активации, игра прячет два окна активации)
        activateBlock.gameObject.SetActive(false);
        // Скрываем модель, когда она пропадает из поля зрения
        model.SetActive(false);
        // Пишем в общий бэкграунд, что пусто, если там была эта модель, чтобы контроллеры (например AnimatorController) впали в ступор, но не писали ошибки
        if (buttonController.getCurrentGameObject() == model)
            buttonController.setCurrentGameObject(null, false);
    }
 
}
