/*
 * Animates a UILabel as a growing row of dots while enabled. A coroutine cycles through empty,
 * one, two, three and four dots, waiting a random 2 to 8 seconds between steps. Disabling stops
 * the coroutine by name, and each enable starts it again from an empty label.
 */
using UnityEngine;
using System.Collections;

using DG.Tweening;

public class AnimationUnitSpeech : MonoBehaviour {

	private UILabel mLabelSpeech;

	void Awake ( ) {
		
		mLabelSpeech = GetComponent< UILabel >( );
		// The label is cleared at Awake, so it starts blank before the first step.
		mLabelSpeech.text = string.Empty;
		
	}
	
	void Start () {
		
		
		
	}
	
	void OnEnable ( ) {
		
		StartCoroutine( "ISpeechStart" );
		
	}
	
	void OnDisable( ) {
		StopCoroutine( "ISpeechStart" );
	}
	
	IEnumerator ISpeechStart ( ) {
		
		int dotCount = 0;
		
		while( true ) {

			switch( dotCount ) {
				case 0:
					mLabelSpeech.text = string.Empty;
					break;
				case 1:
					mLabelSpeech.text = ".";
					break;
				case 2:
					mLabelSpeech.text = "..";
					break;
				case 3:
					mLabelSpeech.text = "...";
					break;
				case 4:
					mLabelSpeech.text = "....";
					break;
			}

			// After the four-dot step the counter wraps to 0, so the next step shows an empty
			// label again.
			if( ++dotCount > 4 ) {
				dotCount = 0;
			}

			yield return new WaitForSeconds( UnityEngine.Random.Range( 2f, 8f ) );
			
		}
		
	}	
	
}
