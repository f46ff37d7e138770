/*
 * Runs an explosive bonus that allows a limited number of blasts. GetGrounder arms it with three
 * uses and a slider showing the remaining count. Each UseGrounder lowers the slider, and the third
 * call removes the bonus through LevelDataScript. DamageAround shakes the camera, then
 * sphere-checks a radius from BonusSettings, killing CrabeScript objects and exploding BoxScript
 * objects.
 */
using UnityEngine;
using UnityEngine.UI;

public class GrounderScript : MonoBehaviour {

	public GameObject tntGO;
	public CameraShake cameraShake;
	
	private int maxUse = 3;
	private int currUse;
	
	private LevelDataScript levelData;

	private bool canSmash = true;

	private float area = 3;

	public Slider grounderSlider;
	public GameObject canvasSlider;

	private ActivateBonusScript activateBonusScript;
	private RectTransform canvasTransform;
	private BonusSettingsScript bonusSettings;
	
	void Awake () {
		if( GameObject.Find("LevelData") ){
			levelData = GameObject.Find("LevelData").GetComponent<LevelDataScript>() ;
		}
		
		if( GameObject.Find("Camera 3D") ){
			cameraShake = GameObject.Find("Camera 3D").GetComponentInChildren<CameraShake>();
		}

		if( GameObject.Find("BonusGrounder") ){
			activateBonusScript = GameObject.Find("BonusGrounder").GetComponentInChildren<ActivateBonusScript>();
		}

		// Unlike the lookups above, this has no existence check, so a scene without a
		// BonusSettings object throws here.
		bonusSettings = GameObject.Find("BonusSettings").GetComponent<BonusSettingsScript>();

		canvasTransform = canvasSlider.GetComponent<RectTransform>();

		maxUse = 3;
		// The tnt bonus duration setting is reused as the blast radius.
		area = bonusSettings.GetCurrDuration(BonusSettingsScript.bonus.tnt);
	
	}
	
	void Start () {
	}

	public void Reset(){
		currUse = 0;
		canSmash = false;
		tntGO.SetActive(false);
		// The slider shows the remaining uses, for example 3 - 2 = 1 after two uses.
		grounderSlider.value = maxUse - currUse;

		if(activateBonusScript){
			activateBonusScript.Reset();
		}

	}
	
	public void GetGrounder(){
		currUse = 0;
		canSmash = true;

		tntGO.SetActive(true);
		grounderSlider.maxValue = maxUse;
		grounderSlider.value = maxUse;
		
		canvasTransform.localPosition = new Vector3(0,-0.29f,0);

		canvasSlider.SetActive(true);

	}
	
	public void UseGrounder(){
		currUse++;
		
		grounderSlider.value = maxUse-currUse;
		
		if (currUse == maxUse) {
			RemoveBonus();
		}
	}
	
	public void RemoveBonus() {
		// Acting only while levelData.grounder is set keeps repeated calls from removing the bonus
		// twice.
		if (levelData.grounder) {
			canSmash = false;
			StopUsingGrounder ();

			tntGO.SetActive(false);
			levelData.RemoveGrounder();
			canvasSlider.SetActive(false);

		}
	}
	
	public void DamageAround(){
		cameraShake.ShakeCamera();
		ExplosionDamage(transform.position, area);
		ExplosionDecor(transform.position, area);
	}
	
	void ExplosionDamage(Vector3 center, float radius) {
		Collider[] hitColliders = Physics.OverlapSphere(center, radius);
		int i = 0;
		
		while (i < hitColliders.Length) {
			if(hitColliders[i].GetComponent<CrabeScript>()) {
				// Each collider carrying CrabeScript is counted as a TNT kill before being sent
				// DieBonus.
				levelData.MonsterTNTDead();
				hitColliders[i].SendMessage("DieBonus");
				
			}
			
			i++;
		}
	}
	
	void ExplosionDecor(Vector3 center, float radius) {
		Collider[] hitColliders = Physics.OverlapSphere(center, radius);
		int i = 0;
		
		while (i < hitColliders.Length) {
			if(hitColliders[i].GetComponent<BoxScript>()) {
				hitColliders[i].SendMessage("Explode");
				
			}
			
			i++;
		}
	}
	
	public void StopUsingGrounder(){


	}
	
	public bool CanUseGrounder () {
		return canSmash;
	}
	
} // End of the class.
