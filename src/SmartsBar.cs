/*
 * Each frame copies smarts from the "Balthazar" object's BalthazarController and redraws the
 * "Filler" sprite's texture in place as a left-to-right bar. The pixel copy taken in Start is what
 * visible columns are restored from, and the rest are cleared to transparent.
 */
using UnityEngine;
using DogCommon;

public class SmartsBar : MonoBehaviour {
	public float smarts;
	public BalthazarController b;
	private Texture2D originalTexture;
	private Texture2D help;
	// Use this for initialization
	void Start () {
		 b = GameObject.Find ("Balthazar").GetComponent<BalthazarController> ();
		help = Resources.Load<Sprite>("Sprites/UI/smartsbarfiller").texture;
		originalTexture = new Texture2D(help.width, help.height);
		originalTexture.SetPixels(help.GetPixels());
	}
	
	// Update is called once per frame
	void Update () {
		smarts = b.smarts;
		updateSmartsBarUI ();
	}

	void updateSmartsBarUI(){

		GameObject go = GameObject.Find ("Filler");
		SpriteRenderer sr = go.GetComponent<SpriteRenderer> ();
		
		Texture2D t = sr.sprite.texture;

		if (b.smarts <= b.maxSmarts) {



			float fillFactor = b.smarts/b.maxSmarts;
			// A fill factor of 0.5 on a 200-wide texture gives 100, so columns 0–100 keep their
			// pixels. Above maxSmarts the texture is left unchanged.
			int widthForThis = (int)(t.width*fillFactor);
			for (int i = 0; i < t.width; i++) {
				for (int y = 0; y < t.height; y++) {		
					if(i<=widthForThis)
						t.SetPixel(i, y,originalTexture.GetPixel(i,y ));
					if(i >widthForThis)
						t.SetPixel(i, y, new Color(0,0,0,0));
				}
			}
			t.Apply ();

		}
	}
}
