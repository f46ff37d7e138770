using UnityEngine;

public class GroundKillScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Players are force-hit with this object's name; a CrabeScript enemy dies only if it is also
	/// on layer 15.
	/// </summary>
	void OnTriggerEnter(Collider other) {
		if(other.tag == "Player"){
			print ("DETECT PLAYER");
			other.GetComponent<PlayerController>().ForceHit(transform.name);
		}

		if(other.gameObject.layer == 15 && other.GetComponent<CrabeScript>()){
			other.GetComponent<CrabeScript>().DieFromElement();
		}
	}

} // end of the class.
