/*
 * Tracks one fighter's health, rolls attack damage from its stats, applies hits and draws the
 * remaining health on an Image fill bar every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class Player : MonoBehaviour {
	[Range(0, 200)] 
	public int Health = 100;
	[Range(0, 20)]
	public int Strength = 10;
	[Range(0,100)] 
	public int Dexterity = 50;
	private int currentHealth;
	public Image HealthBar;
	private float healthDelta;

	public AnimationClip anAttack;
	public AnimationClip anEat; 
	public AnimationClip anFriend; 
	public AnimationClip anDie; 

	// Use this for initialization
	void Start () { 
		HealthBar.fillAmount = 1.0f;
		fightRestart();
	}

	public void fightRestart (){
		currentHealth = Health;
	}

    public int fightAttack(){ 
		// Integer Random.Range leaves out the upper bound, so rolls run from 1 to 99: Dexterity 50
		// hits on 50 rolls, Dexterity 100 always hits and 0 never does.
		if (Random.Range (1, 100) <= Dexterity) {
			return Strength;
		} else {
			return 0;
		}
	}

	public void refresh(){
		HealthBar.fillAmount = 1.0f;
		currentHealth = Health;
	}

	public int fightHit (int hit){
		currentHealth = currentHealth - hit;
		// Clamping at zero means 5 health taking a 10 hit ends at 0, not -5.
		if (currentHealth < 0) {
			currentHealth = 0;
		}
		return currentHealth;
	}

	public int getCurrentHealth(){
		return currentHealth;
	}
	
	// Update is called once per frame
	void Update () { 
		healthDelta = ((float)currentHealth / Health);
		// With Health 0 the division is 0/0, so the guard shows an empty bar instead of NaN.
		HealthBar.fillAmount = Health > 0 ? healthDelta : 0.0f;
	} 
}
