/*
 * Renders each object in items, one at a time, from the main camera into an off-screen texture of
 * width by height and saves it as a PNG in the screenshots folder. Start creates that folder and
 * starts takeshot, which activates the current item, captures it, deactivates it, then advances
 * the index and starts itself again.
 */
using UnityEngine;
using System.Collections;
using System.IO;
 
public class ScreenshotMaker : MonoBehaviour {
 
	//add prefabs here
	public GameObject[] items ;
 
	private Camera Mcamera;
	
	/// <summary>
	/// Shared by takeshot and ScreenShotName, so each file name matches the item being captured.
	/// </summary>
	private int currentItemIndex ;
	
	public int width = 1280;
	 
	public int height = 800;
	 
	public string prefix = string.Empty;
	public string postfix = string.Empty;
	
	private void Start () 
	{
		Mcamera = Camera.main;
		string folder = Application.dataPath +"/screenshots/";
        if(!Directory.Exists(folder))
            Directory.CreateDirectory(folder);
        StartCoroutine(takeshot());
	}
	
	private void Update()
	{
	}
	 
	public string ScreenShotName()
	{
		// With prefix "a", item "Cube" and an empty postfix, this gives
		// screen_a_Cube_1280x800.png.
		return string.Format("{0}/screenshots/screen{1}{2}{3}_{4}x{5}.png", 
	            Application.dataPath,string.IsNullOrEmpty(prefix)?string.Empty:("_"+prefix),"_"+items[currentItemIndex].name,string.IsNullOrEmpty(postfix)?string.Empty:("_"+postfix), width, height );
	}
	
	IEnumerator takeshot()
	{
		items[currentItemIndex].SetActive(true);
		
		yield return new WaitForEndOfFrame();
        RenderTexture rt = new RenderTexture(width, height, 24);
        Mcamera.targetTexture = rt;
        Texture2D screenShot = new Texture2D(width, height,TextureFormat.RGB24 ,false);

		// Saved so it can be restored after rendering at 1280/800 = 1.6.
		float aspect = Mcamera.aspect;
		
		Mcamera.aspect = (float)width/height;
		
		Mcamera.Render();
		
		// ReadPixels copies from the active RenderTexture, so rt must be active first.
		RenderTexture.active = rt;
        screenShot.ReadPixels(new Rect(0, 0, width,height), 0, 0);

		Mcamera.targetTexture = null;
		
		RenderTexture.active = null;
		
		Mcamera.aspect = aspect;
		 
		Destroy(rt);
		 
		byte[] bytes = screenShot.EncodeToPNG();
		Destroy(screenShot);

		string filename =ScreenShotName();

		System.IO.File.WriteAllBytes(filename, bytes);

		Debug.Log(string.Format("Took screenshot to: {0}", filename));
		
		items[currentItemIndex].SetActive(false);
		currentItemIndex++;
		
		// The chain ends once every item has been captured.
		if(currentItemIndex != items.Length)
			StartCoroutine( takeshot() );
	}
}
