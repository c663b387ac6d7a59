using System.Collections.Generic;

using UnityEngine;

using Event = Spine.Event;

namespace Spine {
	/// <summary>
	/// Changes a bone's local <see cref="Bone.ScaleX"/> and <see cref="Bone.ScaleY"/>.
	/// </summary>
	public class ScaleTimeline : TranslateTimeline {
		/// <summary>
		/// Frames come in threes, [time, x, y]; x and y multiply the bone's setup scale.
		/// </summary>
		public ScaleTimeline (int frameCount)
			: base(frameCount) {
		}

		/// <summary>
		/// Applies the timeline to the skeleton.
		/// </summary>
		public override void Apply (Skeleton skeleton, float lastTime, float time, List<Event> firedEvents, float alpha) {
			float[] frames = this.frames;
			if (time < frames[0]) return; // Time is before first frame.

			Bone bone = skeleton.bones[boneIndex];

			// The last key's x and y are the final two slots. A setup scale of 2 with a key of 1.5
			// gives a target of 3.
			if (time >= frames[frames.Length - 3]) { // Time is after last frame.
				bone.scaleX += (bone.data.scaleX * frames[frames.Length - 2] - bone.scaleX) * alpha;
				bone.scaleY += (bone.data.scaleY * frames[frames.Length - 1] - bone.scaleY) * alpha;
				return;
			}

			// Interpolate between the last frame and the current frame.
			int frameIndex = Animation.binarySearch(frames, time, 3);
			float lastFrameX = frames[frameIndex - 2];
			float lastFrameY = frames[frameIndex - 1];
			float frameTime = frames[frameIndex];
			// Same percent as the rotation timeline, stepping back to the previous keyframe's
			// time.
			float percent = 1 - (time - frameTime) / (frames[frameIndex + PREV_FRAME_TIME] - frameTime);
			percent = GetCurvePercent(frameIndex / 3 - 1, percent < 0 ? 0 : (percent > 1 ? 1 : percent));

			// Scale is interpolated linearly, with no wrapping, then blended toward the current
			// value by alpha.
			bone.scaleX += (bone.data.scaleX * (lastFrameX + (frames[frameIndex + FRAME_X] - lastFrameX) * percent) - bone.scaleX) * alpha;
			bone.scaleY += (bone.data.scaleY * (lastFrameY + (frames[frameIndex + FRAME_Y] - lastFrameY) * percent) - bone.scaleY) * alpha;
		}
	}
}
