/*
 * Animates a looping title scene whose objects Start looks up by scene path, with all motion
 * driven from FixedUpdate, which calls one method per element on each fixed step. Background
 * layers scroll right at their own speeds and jump back to a set x once they pass a threshold.
 * Towers drift right, sink and shake, and drop dust from a pooled set of sprites. Figures walk on
 * frame counters, a ball bobs toward random heights, the logo glow pulses, and debris pieces are
 * relaunched on random arcs. Start must fill the shared fields before the first FixedUpdate,
 * because no method checks for missing objects.
 */
using UnityEngine;
using System.Collections.Generic;
public class ScriptTitleAni : MonoBehaviour {
	/// <summary>
	/// Per-piece motion: xinc and yinc are added to the local position each step, maxheight sets
	/// where the piece starts slowing, and rot is the z rotation in degrees applied each step.
	/// </summary>
	private class pieceinfo {
		public float xinc;
		public float yinc;
		public float maxheight;
		public int ydir;
		public float rot;
		public pieceinfo(float txinc,float tyinc,float tmaxheight,float trot) {
			xinc=txinc;
			yinc=tyinc;
			maxheight=tmaxheight;
			rot=trot;
		}
	}
	GameObject titleball;
	GameObject bgsegment4;
	GameObject bgsegment1,bgsegment2,bgsegment3;
	GameObject backtower;
	GameObject citybg;
	GameObject clouds1;
	GameObject clouds2;
	GameObject clouds3;
	GameObject loglow;
    /// <summary>
    /// Holds the nine towers in the order Start adds them; both the movement and shake methods walk
    /// every entry.
    /// </summary>
    List<GameObject> towers=new List<GameObject>();
	/// <summary>
	/// Index of the next dust sprite to reuse in the 20-entry pool, wrapping back to 0.
	/// </summary>
	int currentdust;
	List<GameObject> dustclouds=new List<GameObject>();
	/// <summary>
	/// Assigned in the inspector; Start uses it to build the dust sprites, so it must be set before
	/// Start runs.
	/// </summary>
	public tk2dSpriteCollectionData sctitle;
	List<GameObject> pieces=new List<GameObject>();
	List<pieceinfo> pinfo=new List<pieceinfo>();
	GameObject person1;
	/// <summary>
	/// The ydir fields hold +1 or -1, the current vertical bob direction of a figure.
	/// </summary>
	int person1ydir=-1;
	int person1frame=0;
	GameObject person2;
	GameObject person3;
	GameObject person4;
	GameObject person5;
	int person2ydir=-1;
	int person4ydir=-1;
	int person5ydir=-1;
	int person2frame=0;
	int person2aniframe=0;
	int person3frame=0;
	int person3aniframe=0;
	int person4frame=0;
	int person4aniframe=0;
	int person5frame=0;
	int person5aniframe=0;
	/// <summary>
	/// -1 fades the logo glow out and +1 fades it in.
	/// </summary>
	int glowdir=-1;
	public GameObject options;
	public GameObject titlemenu;
	// Use this for initialization
	void Start () {
		// The options object keeps its z but moves to x 0, y 0 and starts hidden.
		options=GameObject.Find("/options");
		options.transform.position=new Vector3(0,0,options.transform.position.z);
		options.SetActive(false);
		titlemenu=GameObject.Find("/titleholder/layertitle");
		titleball=GameObject.Find ("/titleholder/layerball/bgball");
		bgsegment4=GameObject.Find ("/titleholder/layerbuildings/bgsegment4");
		bgsegment1=GameObject.Find ("/titleholder/layerpavement/bgsegment1");
		bgsegment2=GameObject.Find ("/titleholder/layerpavement/bgsegment2");
		bgsegment3=GameObject.Find ("/titleholder/layerpavement/bgsegment3");
		backtower=GameObject.Find ("/titleholder/layerbacktower/backtower");
		citybg=GameObject.Find ("/titleholder/layercitybg/citybg");
		clouds1=GameObject.Find ("/titleholder/layerclouds1/clouds1");
		clouds2=GameObject.Find ("/titleholder/layerclouds2/clouds2");
		clouds3=GameObject.Find ("/titleholder/layerclouds3/clouds3");
		towers.Add (GameObject.Find ("/titleholder/layertower/tower1-1"));
		towers.Add (GameObject.Find ("/titleholder/layertower/tower1-2"));
		towers.Add (GameObject.Find ("/titleholder/layertower/tower1-3"));
		towers.Add (GameObject.Find ("/titleholder/layertower/tower2-1"));
		towers.Add (GameObject.Find ("/titleholder/layertower/tower2-2"));		
		towers.Add (GameObject.Find ("/titleholder/layertower/tower2-3"));
		towers.Add (GameObject.Find ("/titleholder/layertower/tower3-1"));
		towers.Add (GameObject.Find ("/titleholder/layertower/tower3-2"));
		towers.Add (GameObject.Find ("/titleholder/layertower/tower3-3"));
		loglow=GameObject.Find ("/titleholder/layertitle/loglow");
		int a=0;
		GameObject t;
		GameObject tholder=GameObject.Find ("/titleholder/layertower");
		
		// Builds the pool of 20 inactive dust sprites under the tower layer; towermoveani
		// activates them in turn.
		for(a=0;a<20;a++) {
			t=new GameObject();
			t.name="dustcloud"+a;
			tk2dSprite sprite=t.AddComponent<tk2dSprite>();
			sprite.SetSprite(sctitle,"dust");
			t.transform.parent=tholder.transform;
			t.transform.position=Vector3.zero;
			t.SetActive(false);
			dustclouds.Add(t);
		}
		
		// Pieces are looked up as "piece (0)" to "piece (24)" and get all-zero motion; each piece
		// gets random motion only once its local x reaches 675.
		for(a=0;a<25;a++) {
			pieces.Add (GameObject.Find ("/titleholder/layerpieces/piece ("+a+")"));
			pinfo.Add(new pieceinfo(0,0,0,0));
		}
		person1=GameObject.Find ("/titleholder/layerpeople/person1");
		person2=GameObject.Find ("/titleholder/layerpeople/person2");
		person3=GameObject.Find ("/titleholder/layerpeople/person3");
		person4=GameObject.Find ("/titleholder/layerpeople/person4");
		person5=GameObject.Find ("/titleholder/layerpeople/person5");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// A piece at local x 675 or beyond is relaunched with sprite piece1 to piece4, x 100 to 350, y
	/// -50, xinc 3 to 9, yinc 5 to 14, maxheight 185 to 250 and rot -35 to 34, because integer
	/// Random.Range excludes its maximum. Above maxheight minus 100, yinc drops 0.5 per step. For
	/// example, with maxheight 200 the piece rises freely until y passes 100, then curves back
	/// down.
	/// </summary>
	private void pieceani() {
		int a=0;
		
		for(a=0;a<pieces.Count;a++) {
			if(pieces[a].transform.localPosition.x>=675) {
				pieces[a].GetComponent<tk2dSprite>().SetSprite("piece"+UnityEngine.Random.Range(1,5));
				pieces[a].transform.localPosition=new Vector3(UnityEngine.Random.Range(100,351),-50,0);
				pinfo[a]=new pieceinfo(UnityEngine.Random.Range(3,10),UnityEngine.Random.Range(5,15),UnityEngine.Random.Range(185,251),UnityEngine.Random.Range(-35,35));
			}
			if(pieces[a].transform.localPosition.y>pinfo[a].maxheight-100)
				pinfo[a].yinc-=0.5f;
			Vector3 t=pieces[a].transform.localPosition;
			t.x+=pinfo[a].xinc;
			t.y+=pinfo[a].yinc;
			pieces[a].transform.localPosition=t;
			pieces[a].transform.Rotate(new Vector3(0,0,pinfo[a].rot));
		}
	}
	/// <summary>
	/// The ball's current target y and its movement per step toward that target.
	/// </summary>
	private float ballbouncetarget=69;
	private float ballbounceinc=0.5f;
	/// <summary>
	/// Moves the ball's y toward the target by ballbounceinc. On reaching or passing it, a new
	/// target of 62 to 94 and a step of 0.1 to 1.9 are picked. For example, y 60 toward 69 at 0.5
	/// takes 18 steps.
	/// </summary>
	private void ballbounceani() {
		Vector3 t=titleball.transform.position;
		if(t.y<=ballbouncetarget) {
			t.y+=ballbounceinc;
			if(t.y>=ballbouncetarget) {
				ballbouncetarget=UnityEngine.Random.Range(62,95);
				ballbounceinc=UnityEngine.Random.Range(1,20)/10.0f;
			}
		} else if(t.y>=ballbouncetarget) {
			t.y-=ballbounceinc;
			if(t.y<=ballbouncetarget) {
				ballbouncetarget=UnityEngine.Random.Range(62,95);
				ballbounceinc=UnityEngine.Random.Range(1,20)/10.0f;
			}
		}
		titleball.transform.position=t;
	}
	private void ballrollani() {
		titleball.transform.Rotate(new Vector3(0,0,3));
	}
	/// <summary>
	/// Each scrolling layer adds a fixed x per step and jumps back once past the threshold. From
	/// -1056 at 4 per step, x reaches -636 on step 105 and resets.
	/// </summary>
	private void bgsegment4ani() {
		Vector3 t=bgsegment4.transform.position;
		t.x+=4.0f;
		if(t.x>=-639)
			t.x=-1056;
		bgsegment4.transform.position=t;
	}
	/// <summary>
	/// The three pavement segments use the same loop as bgsegment4 at 4.6, 5.2 and 5.8 per step.
	/// </summary>
	private void bgsegment3ani() {
		Vector3 t=bgsegment3.transform.position;
		t.x+=4.6f;
		if(t.x>=-639)
			t.x=-1056;
		bgsegment3.transform.position=t;
	}
	private void bgsegment2ani() {
		Vector3 t=bgsegment2.transform.position;
		t.x+=5.2f;
		if(t.x>=-639)
			t.x=-1056;
		bgsegment2.transform.position=t;
	}
	private void bgsegment1ani() {
		Vector3 t=bgsegment1.transform.position;
		t.x+=5.8f;
		if(t.x>=-639)
			t.x=-1056;
		bgsegment1.transform.position=t;
	}
	private void backtowerani() {
		Vector3 t=backtower.transform.position;
		t.x+=2.8f;
		if(t.x>=-638)
			t.x=-1086;
		backtower.transform.position=t;		
	}
	/// <summary>
	/// The city background jumps back farther to -1920, so one cycle at 2.2 per step lasts about
	/// 583 steps.
	/// </summary>
	private void citybgani() {
		Vector3 t=citybg.transform.position;
		t.x+=2.2f;
		if(t.x>=-639) {
			t.x=-1920;
		}
		citybg.transform.position=t;		
	}
	private void clouds1ani() {
		Vector3 t=clouds1.transform.position;
		t.x+=1.6f;
		if(t.x>=-638)
			t.x=-1343;
		clouds1.transform.position=t;		
	}	
	private void clouds2ani() {
		Vector3 t=clouds2.transform.position;
		t.x+=1.0f;
		if(t.x>=-636)
			t.x=-1030;
		clouds2.transform.position=t;		
	}	
	private void clouds3ani() {
		Vector3 t=clouds3.transform.position;
		t.x+=0.2f;
		if(t.x>=-639)
			t.x=-1056;
		clouds3.transform.position=t;		
	}	
	/// <summary>
	/// Towers move right 3.4 per step and also sink 1 per step once x is 76 or more. When a tower
	/// is past x 106 and its y is a multiple of 25, the next pooled dust cloud appears 20 to the
	/// left and 250 above it at half scale. Reset y is -186, so sinking by whole units reaches -200
	/// after 14 steps. Past x 757 a tower wraps to x -666, y -186.
	/// </summary>
	private void towermoveani() {
		foreach (GameObject t in towers) {
			Vector3 tt=t.transform.position;
			tt.x+=3.4f;
			if(tt.x>=76)
			tt.y-=1;
			
			if(tt.x>106 && tt.y%25==0) {
				dustclouds[currentdust].SetActive(true);
				dustclouds[currentdust].transform.localScale=new Vector3(0.5f,0.5f,1);
				dustclouds[currentdust].transform.position=new Vector3(tt.x-20,tt.y+250,tt.z);
				dustclouds[currentdust].GetComponent<tk2dSprite>().color=new Color(255,255,255,1);
				currentdust++;
				if(currentdust>=20)
					currentdust=0;
			}
			if(tt.x>=757) {
			tt.x=-666;
			tt.y=-186;
			}
			t.transform.position=tt;	
			}
	}
	/// <summary>
	/// Every pooled cloud, active or not, drifts right at the towers' 3.4 and up 3, grows 0.01 in
	/// scale and loses 0.01 alpha each step, so a cloud starting at alpha 1 reaches 0 after 100
	/// steps.
	/// </summary>
	private void dustani() {
		int a=0;
		for(a=0;a<20;a++) {
			Vector3 t=dustclouds[a].transform.position;
			t.x+=3.4f;
			t.y+=3;
			float scale=dustclouds[a].transform.localScale.x;
			dustclouds[a].transform.localScale=new Vector3(scale+0.01f,scale+0.01f,1);
			dustclouds[a].GetComponent<tk2dSprite>().color=new Color(255,255,255,dustclouds[a].GetComponent<tk2dSprite>().color.a-0.01f);
			dustclouds[a].transform.position=t;
		}
	}
	private int shakedir=1;
	/// <summary>
	/// Flipping shakedir first gives sunk towers -3 then +3 on alternate steps, so the jitter nets
	/// to zero every two steps.
	/// </summary>
	private void towershakeani() {
		shakedir*=-1;
		Vector3 t;
		foreach(GameObject tt in towers) {
			t=tt.transform.position;
			if(t.x>=76) {			
				t.x+=3*shakedir;
			}
			tt.transform.position=t;
		}
	}
	/// <summary>
	/// Moves 24 right and bobs 8 between y 32 and 72, then jumps back to x -1059 every 640 steps.
	/// </summary>
	private void person1ani() {
		person1frame++;
		Vector3 t=person1.transform.position;
		t.x+=24;	
		t.y+=8*person1ydir;
		if(t.y>=72)
			person1ydir=-1;
		else if(t.y<=32)
			person1ydir=1;
		if(person1frame>=640) {
			person1frame=0;
			t.x=-1059;
		}
		person1.transform.position=t;
	}
	/// <summary>
	/// Moves 17 left, bobs 4 between y 58 and 108, swaps sprite every 9 steps, and jumps back to x
	/// 677 every 720 steps.
	/// </summary>
	private void person2ani() {
		person2frame++;
		person2aniframe++;
		Vector3 t=person2.transform.position;
		t.x-=17;	
		t.y+=4*person2ydir;
		if(t.y>=108)
			person2ydir=-1;
		else if(t.y<=58)
			person2ydir=1;
		if(person2aniframe==9)
			person2.GetComponent<tk2dSprite>().SetSprite("person2-1");
		else if(person2aniframe==18) {
			person2.GetComponent<tk2dSprite>().SetSprite("person2");
			person2aniframe=0;
		}
		if(person2frame>=720) {
			person2frame=0;
			t.x=677;
		}
		person2.transform.position=t;
	}
	/// <summary>
	/// Stands for 400 steps, then walks 9 per step until step 780 resets it to x -1089.
	/// </summary>
	private void person3ani() {
		person3frame++;
		person3aniframe++;
		Vector3 t=person3.transform.position;
		if(person3frame>=400)
			t.x+=9;	
		if(person3aniframe==9)
			person3.GetComponent<tk2dSprite>().SetSprite("person2-1");
		else if(person3aniframe==18) {
			person3.GetComponent<tk2dSprite>().SetSprite("person2");
			person3aniframe=0;
		}
		if(person3frame>=780) {
			person3frame=0;
			t.x=-1089;
		}
		person3.transform.position=t;
	}
	/// <summary>
	/// Walks right through step 171. At step 172 it faces with x scale 1 without moving, then walks
	/// left through step 262. At step 263 it mirrors to x scale -1 and walks right again until step
	/// 470 resets it to x -816.
	/// </summary>
	private void person4ani() {
		person4frame++;
		person4aniframe++;
		Vector3 t=person4.transform.position;
		if(person4frame<172)
			t.x+=11;
		else if(person4frame==172)
			person4.transform.localScale=new Vector3(1,1,1);
		else if(person4frame<263)
			t.x-=11;
		else if(person4frame==263) {
			person4.transform.localScale=new Vector3(-1,1,1);
			t.x+=11;
		}
		else
			t.x+=11;
		t.y+=2.2f*person4ydir;
		if(t.y>=74)
			person4ydir=-1;
		else if(t.y<=34)
			person4ydir=1;
		if(person4aniframe==12)
			person4.GetComponent<tk2dSprite>().SetSprite("person1-1");
		else if(person4aniframe==24) {
			person4.GetComponent<tk2dSprite>().SetSprite("person1");
			person4aniframe=0;
		}
		if(person4frame>=470) {
			person4frame=0;
			t.x=-816;
		}
		person4.transform.position=t;
	}
	/// <summary>
	/// Waits 400 steps, then moves 8 per step while bobbing between y 78 and 128, and resets to x
	/// -2084 at step 1500.
	/// </summary>
	private void person5ani() {
		person5frame++;
		person5aniframe++;
		Vector3 t=person5.transform.position;
		if(person5frame>=400)
			t.x+=8;	
		t.y+=8*person5ydir;
		if(t.y>=128)
			person5ydir=-1;
		else if(t.y<=78)
			person5ydir=1;
		if(person5aniframe==6)
			person5.GetComponent<tk2dSprite>().SetSprite("person4-1");
		else if(person5aniframe==12) {
			person5.GetComponent<tk2dSprite>().SetSprite("person4");
			person5aniframe=0;
		}
		if(person5frame>=1500) {
			person5frame=0;
			t.x=-2084;
		}
		person5.transform.position=t;
	}
	/// <summary>
	/// Alpha moves 0.05 per step and the direction flips at 0 or 1, so each fade takes about 20
	/// steps.
	/// </summary>
	private void titleglowani() {
		if(glowdir<0) {
			loglow.GetComponent<tk2dSprite>().color=new Color(255,255,255,loglow.GetComponent<tk2dSprite>().color.a-0.05f);
			if(loglow.GetComponent<tk2dSprite>().color.a<=0)
				glowdir=1;
		} else {
			loglow.GetComponent<tk2dSprite>().color=new Color(255,255,255,loglow.GetComponent<tk2dSprite>().color.a+0.05f);
			if(loglow.GetComponent<tk2dSprite>().color.a>=1)
				glowdir=-1;
		}
	}
	/// <summary>
	/// Speeds are per fixed step, so the fixed timestep sets the pace. towermoveani runs before
	/// dustani, so a cloud placed this step already drifts this step, and the shake is applied
	/// after the tower has moved.
	/// </summary>
	void FixedUpdate() {
		ballbounceani();
		ballrollani();
		bgsegment4ani();
		bgsegment3ani();
		bgsegment2ani();
		bgsegment1ani();
		backtowerani();
		citybgani();
		clouds1ani();
		clouds2ani();
		clouds3ani();
		towermoveani();
		dustani();
		towershakeani();
		person1ani();
		person2ani();
		person3ani();
		person4ani();
		person5ani();
		titleglowani();
		pieceani();
	}
}
