/*
 * While applyEffect is set, eases the renderer's colour toward a slowly cycling hue whose
 * saturation rises with the Astronaut's crazinessFactor. When applyEffect is cleared, it fades
 * back to the start colour; on reaching it, it turns the effect and the player's doCraziness back
 * on.
 */
using UnityEngine;

public class CrazyColor : MonoBehaviour
{
	private Astronaut player;
	private Renderer myRenderer;
	private HSBColor startHSB;
	private float crazyColorHue;
	private float crazyColorSaturation;

	public bool applyEffect = true;
	public float maxCrazyColorSaturation = 0.7f;


	void Start (){
		player = FindObjectOfType<Astronaut>();
		myRenderer = GetComponent<Renderer>();
		startHSB = HSBColor.FromColor(myRenderer.material.color);
	}

	void Update (){

		if(applyEffect){
			// Saturation moves linearly from the start saturation and reaches
			// maxCrazyColorSaturation when crazinessFactor equals that value.
			crazyColorSaturation = startHSB.s + ((maxCrazyColorSaturation - startHSB.s) * player.crazinessFactor / maxCrazyColorSaturation);

			// The hue climbs 0.05 per second and is clamped at 1, then wraps to 0, so one cycle
			// takes about 20 seconds.
			if(crazyColorHue == 1.0f){
				crazyColorHue = 0;
			}else{
				crazyColorHue = Mathf.Clamp(crazyColorHue + Time.deltaTime * 0.05f, 0, 1);
			}

			// The start hue acts as a threshold: the tint only applies once crazinessFactor
			// reaches it.
			if(player.crazinessFactor >= startHSB.h){
				if(GetComponent<Renderer>() != null){
					Color tmp = HSBColor.ToColor( new HSBColor( crazyColorHue, crazyColorSaturation, 1 ) );
					Color target = Color.Lerp(myRenderer.material.color, tmp, Time.deltaTime * 0.5f );
					myRenderer.material.color = target;
				}
			}
		}else{
			myRenderer.material.color = Color.Lerp(myRenderer.material.color, HSBColor.ToColor(startHSB), Time.deltaTime);
			if(myRenderer.material.color == HSBColor.ToColor(startHSB)){
				applyEffect = true;
				if(!player.doCraziness){
					player.doCraziness = true;
				}
			}
		}
	}
}
