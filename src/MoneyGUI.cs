/*
 * Loads the player's money and rank from PlayerPrefs when it starts and draws them each GUI pass,
 * each as a number with a background holder texture and an icon. All rectangles are authored for a
 * 1280 by 800 layout and scaled to the real screen.
 */
using System;
using UnityEngine;

[Serializable]
public class MoneyGUI : MonoBehaviour
{
	/// <summary>
	/// The layout resolution the Rect fields are measured in.
	/// </summary>
	public float native_width = 1280;
	public float native_height = 800;
	public Texture2D Holder;
	public GUISkin mySkin;
	public Rect MoneyTexR = new Rect(0f,0f,0f,0f);
	public Rect RankTexR = new Rect(0f,0f,0f,0f);
	public Texture2D RankIcon;
	public Rect RankIconR = new Rect(0f,0f,0f,0f);
	public static int Rank;
	public Rect RankLabelR = new Rect(0f,0f,0f,0f);
	/// <summary>
	/// Static, so other scripts can change it and the next OnGUI shows the new value.
	/// </summary>
	public static int Money;
	public Rect MoneyLabelR = new Rect(0f,0f,0f,0f);
	public Texture2D MoneyIcon;
	public Rect MoneyIconR = new Rect(0f,0f,0f,0f);

	public virtual void Start()
	{
		// PlayerPrefs.GetInt returns 0 when the key has never been saved.
		Money=PlayerPrefs.GetInt("Money");
		Rank=PlayerPrefs.GetInt("Rank");
	}

	public virtual void Update()
	{
	}

	public virtual void OnGUI()
	{
		// Example: on a 1920 by 1200 screen rx and ry are both 1.5, so a rectangle at x = 100 is
		// drawn at x = 150.
		float rx=Screen.width/this.native_width;
		float ry=Screen.height/this.native_height;
		GUI.matrix=Matrix4x4.TRS(new Vector3(0,0,0),Quaternion.identity,new Vector3(rx,ry,1));
		GUI.DrawTexture(this.MoneyTexR,Holder,ScaleMode.ScaleToFit,true,0);
		GUI.DrawTexture(this.RankTexR,Holder,ScaleMode.ScaleToFit,true,0);
		GUI.DrawTexture(this.RankIconR,RankIcon,ScaleMode.ScaleToFit,true,0);
		GUI.Label(this.RankLabelR,Rank.ToString(),mySkin.customStyles[2]);
		GUI.DrawTexture(this.MoneyIconR,MoneyIcon,ScaleMode.ScaleToFit,true,0);
		GUI.Label(this.MoneyLabelR,Money.ToString(),mySkin.customStyles[2]);
	}

	public virtual void Main()
	{
	}
}
