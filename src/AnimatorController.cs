/*
 * Drives the Animator of whichever model ButtonController currently reports, turning held A, B or
 * C buttons into State 1, 2 or 3 with Click 1, and falling back to an idle State 4 after a stretch
 * with no press. It reads ButtonController's shared pressed flags and current object every frame,
 * so it does nothing while no model is current.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimatorController : MonoBehaviour {

    Animator animator;
    AudioSource source;
    ButtonController buttonController;

    private const float timeout = 10f;
    private bool idle = false;
    /// <summary>
    /// Counts down only in frames where a current object exists; any A, B or C press resets it to
    /// timeout, so with timeout 10 the idle state needs ten seconds of such frames without a press.
    /// </summary>
    private float countdown = 6000f;

   	void Start () {
        // Находим компонент в котором указанны переменные PRESSED
        buttonController = GameObject.Find("ButtonController").GetComponent<ButtonController>();
    }

    void Awake() {
        source = GetComponent<AudioSource>();
    }

    void playSound(AudioClip clip) {
        source.PlayOneShot(clip);
    }

	// Update is called once per frame
	void Update () {
        if (buttonController.getCurrentGameObject()) {
            // Находим компонент Animatior у текущего GameObject
            animator = buttonController.getCurrentGameObject().GetComponent<Animator>();

            // Idle is decided from the value left by the previous frame, before this frame's
            // decrement at the end of Update.
            if (countdown <= 0) {
                idle = true;
            } else {
                idle = false;
            }

            if (animator != null)
            {
                if (buttonController.pressedButtonA)
                {
                    countdown = timeout;
                    animator.SetInteger("Click", 1);
                    animator.SetInteger("State", 1);
                }
                else if (buttonController.pressedButtonB)
                {
                    countdown = timeout;
                    animator.SetInteger("Click", 1);
                    animator.SetInteger("State", 2);
                }
                else if (buttonController.pressedButtonC)
                {
                    countdown = timeout;
                    animator.SetInteger("Click", 1);
                    animator.SetInteger("State", 3);
                }
                else if (idle)
                {
                    animator.SetInteger("Click", 1);
                    animator.SetInteger("State", 4);
                }
                else
                {
                    animator.SetInteger("Click", 0);
                    animator.SetInteger("Click", 0);
                }
            }
            countdown -= Time.deltaTime;
        }
    }
}
