/*
 * Shows the frame rate in the lower-left corner. A coroutine started in Awake wakes each second
 * and stores the difference in Time.frameCount since its last wake, and OnGUI draws that text
 * every GUI pass.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace MyUtil {
	public class FPS : MonoBehaviour {
	
		void Awake () {
			
			StartCoroutine( "GetFps" );
			
		}
	
		private int fpsCount;
		private string fps = string.Empty;
		
		void OnGUI() {
			GUI.Label( new Rect( 10, Screen.height - 20, 100, 20 ), fps );
		}
		
		IEnumerator GetFps( ) {
			while( true ) {
				yield return new WaitForSeconds( 1f );
				
				int nowCount = Time.frameCount;
				// fpsCount starts at 0, so the first reading counts every frame since startup
				// rather than over one second.
				fps = string.Format( "FPS {0}", nowCount - fpsCount );
				
				fpsCount = nowCount;
			}
		}
	}
}	
