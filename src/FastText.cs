/*
 * Floating popup text: it moves up by speed units per second every frame and destroys its own
 * GameObject three seconds after Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class FastText : MonoBehaviour
{
	private Text text;
	private GameController gc;

	public float speed;


	void Start() {

		init ();
		Invoke ("DeleteText",3f);
	}

	void init(){
		 gc = GameObject.FindGameObjectWithTag ("System").GetComponent<GameController> ();
		 text = GetComponent<Text> ();
	}

	void DeleteText() {
		Destroy (gameObject);
	}

	void Update() {
		transform.Translate (Vector3.up * speed * Time.deltaTime);
	}
}
