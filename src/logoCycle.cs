using UnityEngine;

/// <summary>
/// Shows one child logo at a time, the next every delay seconds, and eases the sound toward
/// targetVolume.
/// </summary>
public class logoCycle : MonoBehaviour {

	public float delay = 1.0f;
	public float targetVolume = 0.5f;
	private float count;
	private int current;
	private AudioSource audioSource;

	void Start () {
		audioSource = gameObject.GetComponent<AudioSource>();
		count = delay;
		show(0);
	}

	void Update () {
		count -= Time.deltaTime;
		if(count <= 0){
			count = delay;
			show(current + 1);
		}
		audioSource.volume += (targetVolume - audioSource.volume) / 10f;
	}

	void show(int n){
		current = n % transform.childCount;
		for(int i = 0; i < transform.childCount; i++){
			transform.GetChild(i).gameObject.SetActive(i == current);
		}
	}
}
