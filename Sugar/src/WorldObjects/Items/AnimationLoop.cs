using System.Collections.Generic;
using UnityEngine;

namespace Sugar.WorldObjects.Items
{
	/// <summary>
	/// Elapsed time is counted in milliseconds and compared with each frame's DisplayTime; at most
	/// 10 frames are skipped per call.
	/// </summary>
	public class AnimationLoop
	{
		float elapsedTime;

		public class GetNextSpriteResult
		{
			public bool Complete { get; set; }
			public ItemSprite Sprite { get; set; }
		}

		public int CurrentFrame { get; set; }

		public List<ItemSprite> Frames { get; set; }

		public int FrameCount { get; set; }

		public AnimationLoop()
		{
			Frames = new List<ItemSprite>();
		}

		public void Reset()
		{
			CurrentFrame = 0;
		}

		/// <summary>
		/// Frames must not be empty and FrameCount must match Frames.Count, which AddSprite keeps
		/// true.
		/// </summary>
		public GetNextSpriteResult GetNextSprite()
		{
			GetNextSpriteResult result = new GetNextSpriteResult();

			//Calculate how much time has passed since the last frame
			elapsedTime += Time.deltaTime * 1000;

			//Determine frames we need to go through
			int frameIndex = CurrentFrame;
			float frameTime = Frames[CurrentFrame].DisplayTime;

			//We are looping forward
			int count = 0;

			// Every step compares against the same frameTime and GetNextFrameNumber(CurrentFrame)
			// gives the same result each time, so only one frame advances per call while surplus
			// time is still subtracted.
			while (frameTime <= elapsedTime && (count++) < 10)
			{
				//Look through frames until we find the one that covers the time
				if (CurrentFrame + 1 >= FrameCount)
				{
					//we're at the end
					//Pass our information on, and say we are complete
					result.Complete = true;
				}

				elapsedTime -= frameTime;

				//Increment frameIndex
				frameIndex = GetNextFrameNumber(CurrentFrame);
			}

			//Set remember the current frame
			CurrentFrame = frameIndex % FrameCount;

			//Update our sprite
			result.Sprite = Frames[CurrentFrame];

			return result;
		}

		int GetNextFrameNumber(int currentFrame)
		{
			return ((currentFrame % FrameCount) + 1);
		}

		public float GetProgress()
		{
			return (float)CurrentFrame / FrameCount;
		}

		public void AddSprite(ItemSprite sprite)
		{
			Frames.Add(sprite);
			FrameCount = Frames.Count;
		}
	}
}
