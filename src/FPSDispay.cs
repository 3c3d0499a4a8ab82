/*
 * Each frame shows 1 / smoothDeltaTime as FPS in the attached GUIText.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class FPSDispay : MonoBehaviour 
{
	void Update ()	
	{
		float fps = 1.0f / Time.smoothDeltaTime;				
		guiText.text = "FPS: " +  fps.ToString("#,##0.0");
	}
}
