/*
 * One reward slot in the egg reward panel. BindData fills its icon and count from an Item.
 * ShowAnima places the slot, spawns a flash effect, and adds extra effects for items with a level
 * above zero, then plays a scale-in intro after a delay.
 */
using UnityEngine;

public class EggRewardItem : MonoBehaviour {

	public UISprite spLogo;
	public UILabel labNum;
	public LTScaleAnima anima;

	public GameObject effect3;
	public Transform effectContainer;
	public GameObject effect1;
	public GameObject effect2;
	private Item item;

	void Awake(){
		anima = this.GetComponent<LTScaleAnima>();

	}

	public void BindData(Item item){
        this.item = item;
		spLogo.spriteName = item.spriteName;
		spLogo.MakePixelPerfect();
        // Scales the pixel-perfect sprite so its height becomes 120 units; a sprite 60 pixels high
        // gets a scale of 2.
        spLogo.transform.localScale = Vector3.one * 120f / spLogo.height;
        labNum.text = "x" + item.Count;
	}

	public void ShowAnima(Vector3 from,Vector3 to,float speed ,float accelerate,float delay){
		// The slot is placed at its final position at zero scale, so the intro animation grows it
		// in place.
		this.gameObject.transform.localPosition = to ;
		anima.transform.localScale = Vector3.zero;
		// 闪光
		GameObject effect = Instantiate(effect1) as GameObject;
        effect.transform.parent = effectContainer ;
        effect.transform.localPosition = Vector3.zero;
        effect.transform.localScale = Vector3.one ;

        if (item.Level > 0)
        {
			GameObject effect01 = Instantiate(effect2) as GameObject;
            effect01.transform.parent = effectContainer;
            effect01.transform.localPosition = Vector3.zero;
            effect01.transform.localScale = Vector3.one;
			effect3.SetActive(true);
        }
        else
        {
			effect3.SetActive(false);
        }

        anima.timeToShow = delay;
		anima.stop();
		anima.reset();
        anima.startIntro(false);
	}
}
