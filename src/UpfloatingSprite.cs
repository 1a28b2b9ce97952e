using UnityEngine;

/// <summary>
/// Rises a fixed amount per frame and fades with alpha = cos(t*pi/(2*fadeTime)), from 1 down to 0
/// at fadeTime.
/// </summary>
public class UpfloatingSprite : MonoBehaviour {
	public float fadeTime = 1.5f;
	public float speed = 0.001f;

	private SpriteRenderer myRenderer;
	private float initTime;

	/// <summary>
	/// Inits the componentss for later usage. Also inits an timer.
	/// </summary>
	void Start () {
		myRenderer = GetComponent<SpriteRenderer>();
		initTime = Time.time;
	}

	/// <summary>
	/// Moves the object upwards and handles its fade-out.
	/// </summary>
	void Update () {
		transform.Translate(new Vector3(0, speed, 0));
		myRenderer.color = new Color(myRenderer.color.r, myRenderer.color.g, myRenderer.color.b, Mathf.Cos((Time.time - initTime) * (Mathf.PI / (2.0f *fadeTime))));
		// Called every frame; the object goes after fadeTime from the first call.
		Destroy(gameObject, fadeTime);
	}
}
