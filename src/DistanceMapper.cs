/*
 * Handles proximity between models through trigger events: on entering a trigger it records the
 * starting distance to the other collider, and while staying it plays eat, attack, friend or death
 * animations depending on whether the other is food, of another animalClass, or of the same one.
 * Food objects set up no animator, Player or health bar and only serve as targets. The
 * per-collider distance table drives both the reaction threshold and the visibility of the health
 * bar.
 */
using UnityEngine;
using System.Collections.Generic;

public class DistanceMapper : MonoBehaviour {

    private float coolDown = 1.2f;

    GameObject target;
    public bool food = false;
    public int animalClass;

    Player player;
    GameObject healthBar;
    Player targetPlayer;
    DistanceMapper targetData;

    Vector3 targetPoint;
    Quaternion targetRotation;

    Animator animator;
    AnimatorController animatorController;

    /// <summary>
    /// Keyed by the other collider; OnTriggerStay indexes it directly, so each entry must have been
    /// stored by OnTriggerEnter first.
    /// </summary>
    private Dictionary<Collider, float> startDistance = new Dictionary<Collider, float>();
    private float attackTimer = 0;
    void Start() {

        // пища не применяется
        if (!food) {
            animator = GetComponent<Animator>();
            player = GetComponent<Player>();

            // шкала жизни, пока скрыта. Не передвигается, но в дальнейшем возможно придется переместить
            animatorController = GetComponent<AnimatorController>();
            healthBar = transform.Find("HealthBar").gameObject;
            healthBar.SetActive(false);
        }
    }

    void Update()
    {
        // для атак
        if (attackTimer > 0) {
            attackTimer -= Time.deltaTime;
        }

        // Clamping to exactly 0 matters because OnTriggerStay only attacks when attackTimer == 0.
        if (attackTimer < 0) {
            attackTimer = 0;
        }
    }

    void OnTriggerEnter(Collider col)
    {
        // показываем шкальку жизни
        if (!food)
        {
            healthBar.SetActive(true);
        }

        target = col.gameObject;
        targetData = col.GetComponent<DistanceMapper>();
        targetPlayer = col.GetComponent<Player>();

        Vector3 targetCenter = col.bounds.center;
        startDistance[col] = Vector3.Distance(targetCenter, transform.position);
    }

    void OnTriggerStay(Collider col) {
        targetData = col.GetComponent<DistanceMapper>();
        targetPlayer = col.GetComponent<Player>();

        Vector3 targetCenter = col.bounds.center;
        float distance = Vector3.Distance(targetCenter, transform.position);

        // Reacts only while the other centre is within 1.2 times the distance measured on entry,
        // e.g. entered at 2.0, reacts below 2.4; beyond that a non-food model returns to Click and
        // State 0.
        if (distance < startDistance[col] * 1.2f)
        {
            if (targetData.food)
            {
                animator.Play(player.anEat.name);
            }
            else if (!food)
            {
                // против агрессивных животных
                if (animalClass != targetData.animalClass)
                {
                    Debug.Log("LIFE " + player.getCurrentHealth());
                    if (player.getCurrentHealth() > 0) {
                        // One hit per coolDown of 1.2 seconds; once the target's health reaches 0
                        // this model drops back to State 0 instead.
                        if (targetPlayer.getCurrentHealth() > 0 && attackTimer == 0) {
                            animator.Play(player.anAttack.name);
                            targetPlayer.fightHit(player.fightAttack());
                            attackTimer = coolDown;
                        } else if (targetPlayer.getCurrentHealth() <= 0) {
                            animator.SetInteger("Click", 0);
                            animator.SetInteger("State", 0);
                        }
                    } else {
                        animator.Play(player.anDie.name);
                    }
                }else {
                    Debug.Log("Action: Friend");
                    animator.Play(player.anFriend.name);
                }

            }
        }
        else {
            if (!food) {
                animator.SetInteger("Click", 0);
                animator.SetInteger("State", 0);
            }
        }
    }

    // Скрытая модель не получает выхода из триггера, поэтому забываем, кто был рядом
    void OnDisable() {
        // Cleared so a model that was hidden and shown again starts with no stale entries.
        startDistance.Clear();
    }

    void OnTriggerExit(Collider col)
    {
        // Прячем шкальку жизни, когда рядом никого не осталось
        startDistance.Remove(col);
        if (!food && startDistance.Count == 0)
        {
            healthBar.SetActive(false);
        }
    }

}
