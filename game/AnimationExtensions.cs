using UnityEngine;
using System.Collections;

//http://forum.unity3d.com/threads/animation-play-terminationtype-includesallchildren-does-not-export-into-flash.216871/
public class AnimationExtensions : MonoBehaviour 
{
	//animation to play
	[SerializeField] Animation anim;
	
	//name of clip to play, empty for the default clip
	[SerializeField] string clipName;
	
	//when component enabled start coroutine...
	void OnEnable() 
	{ 
		StartCoroutine(Play(anim, clipName)); 
	}
	
	//when component disabled stop all coroutines
	void OnDisable() 
	{ 
		StopAllCoroutines(); 
	}
	
	//play anim from animation component
	IEnumerator Play(Animation animation, string clipName)
	{
		//get state info
		if(string.IsNullOrEmpty(clipName)) clipName = animation.clip.name;
		AnimationState _currState = animation[clipName];
		
		//playing...
		bool isPlaying = true;
		
		//progress indicator
		float _progressTime = 0.0f;
		
		//last frame
		float _timeAtLastFrame = 0.0f;
		
		//current frame
		float _timeAtCurrentFrame = 0.0f;
		
		//delta time
		float deltaTime = 0.0f;
		
			animation.Play(clipName ); 
		
		//do evaluate state
        _timeAtLastFrame = Time.realtimeSinceStartup;
		
		//animate
		while(isPlaying)
		{
			//time keeping
			_timeAtCurrentFrame = Time.realtimeSinceStartup;
			deltaTime = _timeAtCurrentFrame - _timeAtLastFrame;
			_timeAtLastFrame = _timeAtCurrentFrame;
			_progressTime += deltaTime;
			
			//normalize time
			_currState.normalizedTime = (_progressTime) / _currState.length;
            
			//sample anim
			animation.Sample();
			
			//stop when played enough...
			if(_progressTime >= _currState.length)
			{
				//reset if wrapping...
				if(_currState.wrapMode == WrapMode.Loop) 
				{ 
					_progressTime = 0.0f; 
				}
				else
				{
					//exit
					isPlaying = false;
				}
			}
			
			//wait for next
			yield return new WaitForEndOfFrame();
		}
		yield return null;
	}
}
