/*
 * Builds Unity UI GameObjects in code: text elements in the SilomBol font with a black outline,
 * and sprite backgrounds whose pixels are filled into a new texture at runtime. Start loads the
 * font into the static field f. initializeTextComponent, generateBackground(int,int) and
 * generateText read f's material, so some instance's Start must have run before they are called.
 * Backgrounds are parented under a GameObject found by name, sized through
 * RectTransform.sizeDelta, reset to unit scale and given a fixed sorting order. makeVisible shifts
 * an existing rect back inside a 1366-unit span, and the pulsate methods animate from Time.time,
 * so they only move while they are called every frame.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DogCommon{
public class BaseUI : MonoBehaviour {

	public float alpha;
	/// <summary>
	/// Shared by every BaseUI and set only in initializeFont, so it stays null until some
	/// instance's Start has run.
	/// </summary>
	public static Font f;

	void Start () {
		initializeFont ();
	}

	void initializeFont(){
		f = (Font)Resources.Load ("Fonts/SilomBol");
	}
	
	void Update () {
	
	}



	
	/// <summary>
	/// The returned object has no parent, so it sits at the scene root until the caller moves it.
	/// </summary>
	public GameObject generateEffectIcons(){
		GameObject g = new GameObject ();
		g.name = "Icons";
		return g;
	}
	
	

	/// <summary>
	/// The font is loaded again into a local, but the material line still reads f, so f must
	/// already be loaded. The outline is black, offset 2 right and 2 down.
	/// </summary>
	internal static void initializeTextComponent(GameObject g){

		Font font = (Font)Resources.Load ("Fonts/SilomBol");
		g.AddComponent<Text>();
		g.GetComponent<Text> ().text = string.Empty;
		g.GetComponent<Text> ().font = font;
		g.GetComponent<Text> ().fontSize = 20;

		g.GetComponent<Text> ().font.material = f.material;
		g.AddComponent<Outline>();
		g.GetComponent<Outline> ().effectColor = Color.black;
		g.GetComponent<Outline> ().effectDistance = new Vector2(2, -2);

	}

	/// <summary>
	/// g must already carry a RectTransform and a SpriteRenderer, because this only fetches them,
	/// and a GameObject named "UICanvas" must exist. For width 200 and height 50 it fills a 200x50
	/// half-transparent black texture and makes a centred sprite at one pixel per unit.
	/// </summary>
	public void generateBackground(int width, int height, GameObject g){

		g.transform.SetParent(GameObject.Find("UICanvas").transform);

		g.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);
	
		g.transform.localScale = new Vector3 (1, 1, 1);

		g.GetComponent<SpriteRenderer> ().sortingOrder = 250;
		Texture2D texture = new Texture2D(width, height, TextureFormat.ARGB32, false);

		for (int x = 0; x < texture.width; x++) {
			for (int y = 0; y < texture.height; y++) {

				texture.SetPixel(x, y, new Color(0.0f,0.0f,0.0f,0.5f));
			}
		}
		// Apply uploads the SetPixel writes; without it the sprite would show the texture's
		// initial contents.
		texture.Apply();
		Sprite sprite = Sprite.Create(texture, new Rect(0f, 0f, width, height), new Vector2(0.5f, 0.5f),1.0f);

		g.GetComponent<SpriteRenderer>().sprite = sprite;
	}

	// this version adds a border to the generated gui element
	public void generateBackgroundWithBorder(int width, int height, GameObject g){

		// Same preconditions and sizing as the plain overload; only the pixel fill differs.
		g.transform.SetParent(GameObject.Find("UICanvas").transform);

		g.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);
		
		g.transform.localScale = new Vector3 (1, 1, 1);
		
		g.GetComponent<SpriteRenderer> ().sortingOrder = 250;
		Texture2D texture = new Texture2D(width, height, TextureFormat.ARGB32, false);
		
		for (int x = 0; x < texture.width; x++) {
			for (int y = 0; y < texture.height; y++) {

				// Rows and columns 0–3 and the last four get the opaque border. With width 100,
				// the inner columns are 4 to 95.
				if(x>3 && y>3 && x<texture.width-4 && y<texture.height-4)
					texture.SetPixel(x, y, new Color(0.0f,0.0f,0.0f,0.5f));
				else
					texture.SetPixel(x, y, new Color(0.7725490f,0.4666667f,0.2078431f,1.0f));
			}
		}
		texture.Apply();
		Sprite sprite = Sprite.Create(texture, new Rect(0f, 0f, width, height), new Vector2(0.5f, 0.5f),1.0f);
		
		g.GetComponent<SpriteRenderer>().sprite = sprite;
	}

	/// <summary>
	/// Unlike the two methods above, this creates its own object. Adding Text also adds the
	/// RectTransform that sizeDelta needs, and the Outline and SpriteRenderer are added here. The
	/// text is a centred placeholder at size 40.
	/// </summary>
	public GameObject generateBackground(int width, int height){
		GameObject g = new GameObject ("GenericUIElement");
		
		g.transform.parent = GameObject.Find("UICanvas").transform;
		g.AddComponent<Text>();
		
		g.GetComponent<Text> ().text = "Test!";
		g.GetComponent<Text> ().font = f;
		g.GetComponent<Text> ().fontSize = 40;


		g.GetComponent<Text> ().font.material = f.material;
		g.GetComponent<Text> ().alignment = TextAnchor.MiddleCenter;
		
		g.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);
		
		g.transform.localScale = new Vector3 (1, 1, 1);
		
		g.AddComponent<SpriteRenderer>();
		g.GetComponent<SpriteRenderer> ().sortingOrder = 250;

		g.AddComponent<Outline>();
		g.GetComponent<Outline> ().effectColor = Color.black;
		g.GetComponent<Outline> ().effectDistance = new Vector2(2, -2);

		Texture2D texture = new Texture2D(width, height, TextureFormat.ARGB32, false);
		
		for (int x = 0; x < texture.width; x++) {
			for (int y = 0; y < texture.height; y++) {
				
				texture.SetPixel(x, y, new Color(0.0f,0.0f,0.0f,0.5f));
			}
		}
		texture.Apply();
		Sprite sprite = Sprite.Create(texture, new Rect(0f, 0f, width, height), new Vector2(0.5f, 0.5f),1.0f);
		
		g.GetComponent<SpriteRenderer>().sprite = sprite;

		
		return g;
	}

	/// <summary>
	/// Parented under "Canvas", not "UICanvas", at sorting order 20, below the backgrounds' 250.
	/// The fill is a one-pixel white frame around opaque black: with width 4, columns 0 and 3 are
	/// white and 1 and 2 are black.
	/// </summary>
	public GameObject generateText(int width, int height){
		GameObject g = new GameObject ("GenericUIElement");
		
		g.transform.parent = GameObject.Find("Canvas").transform;
		g.AddComponent<Text>();
		
		g.GetComponent<Text> ().text = "Test!";
		g.GetComponent<Text> ().font = f;
		g.GetComponent<Text> ().fontSize = 30;

		g.GetComponent<Text> ().font.material = f.material;
		g.GetComponent<Text> ().alignment = TextAnchor.MiddleCenter;
		
		g.AddComponent<SpriteRenderer>();
		g.GetComponent<SpriteRenderer> ().sortingOrder = 20;

		Texture2D texture = new Texture2D(width, height, TextureFormat.RGBA32, false);
		
		for (int x = 0; x < texture.width; x++) {
			for (int y = 0; y < texture.height; y++) {
				if(x == 0 || y == 0 || x == width-1 || y == height-1)
					texture.SetPixel(x, y, new Color(1.0f,1.0f,1.0f,1.0f));
				else
					texture.SetPixel(x, y, new Color(0.0f,0.0f,0.0f,1.0f));
			}
		}
		// Passing false twice skips the mipmap update and keeps the texture readable, so later
		// SetPixel calls still work on it.
		texture.Apply(false,false);
		Sprite sprite = Sprite.Create(texture, new Rect(0f, 0f, width, height), new Vector2(0.5f, 0.5f),1.0f);
		
		g.GetComponent<SpriteRenderer>().sprite = sprite;
		
		g.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);
		
		g.transform.localScale = new Vector3 (1, 1, 1);
		g.AddComponent<Outline>();
		g.GetComponent<Outline> ().effectColor = Color.black;
		g.GetComponent<Outline> ().effectDistance = new Vector2(2, -2);
		
		return g;
	}
	
	/// <summary>
	/// Returns the smallest of the four edge distances. For x 10, y 3, width 100 and height 50 the
	/// distances are 10, 3, 47 and 90, so it returns 3. The loop variable f hides the static font
	/// field inside the loop.
	/// </summary>
	float distanceFromBorder(int x, int y, int width, int height){
		float shortestDistance = 900000f;
		float[] possibleDistances = new float[4];
		possibleDistances [0] = x; // from left
		possibleDistances [1] = y; // from bottom
		possibleDistances [2] = height-y; // from top
		possibleDistances [3] = width-x; // from right
		
		foreach(float f in possibleDistances){
			if(f<shortestDistance)
				shortestDistance=f;
		}
		return shortestDistance;
	}

	/// <summary>
	/// Treats anchoredPosition.x times 1366 as the rect's centre and moves localPosition so its
	/// edges stay within 0 to 1366. With x 0.01 and width 100, left is 13.66 - 50 = -36.34, so it
	/// moves 36.34 right. Only one side is ever corrected, so a rect wider than 1366 is fixed on
	/// the left only.
	/// </summary>
	internal static void makeVisible(GameObject g){
		RectTransform p = g.GetComponent<RectTransform> ();
		
		float halfOfWidth = p.sizeDelta.x / 2;
		float xPos = (p.anchoredPosition.x*1366);

		
		float left = (xPos - halfOfWidth);
		if ( left < 0){
			p.localPosition = p.localPosition - new Vector3(left, 0, 0);
		}else{
			float right = 1366.0f-(xPos + halfOfWidth);
			if (right < 0){
				p.localPosition = p.localPosition + new Vector3(right, 0, 0);
			}
		}
	}

	/// <summary>
	/// Scale swings between 0.8 and 1.2 with a period of about 2.1 s. Green and blue follow
	/// |sin(10t)| while red stays 1, so the colour pulses between red and white. g needs a Text
	/// component.
	/// </summary>
	internal void pulsateTextElement(GameObject g){
		g.transform.localScale = new Vector3 (1.0f + Mathf.Sin (Time.time * 3) / 5.0f, 1.0f + Mathf.Sin (Time.time * 3) / 5.0f, 1);

		Color c = Color.white;
		c.g = Mathf.Abs (Mathf.Sin (Time.time * 10));
		c.b = Mathf.Abs (Mathf.Sin (Time.time * 10));

		g.GetComponent<Text> ().color = c;
	}

	internal void pulsateTextElementWithoutColor(GameObject g){
		g.transform.localScale = new Vector3 (1.0f + Mathf.Sin (Time.time * 3) / 5.0f, 1.0f + Mathf.Sin (Time.time * 3) / 5.0f, 1);
	}
}
}
