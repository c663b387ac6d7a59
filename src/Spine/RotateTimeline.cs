using System.Collections.Generic;

using UnityEngine;

using Event = Spine.Event;

namespace Spine {
	/// <summary>
	/// Changes a bone's local rotation.
	/// </summary>
	public class RotateTimeline : CurveTimeline {
		protected const int PREV_FRAME_TIME = -2;

		protected const int FRAME_VALUE = 1;

		internal int boneIndex;
		internal float[] frames;

		public RotateTimeline (int frameCount)
			: base(frameCount) {
			// Two slots per keyframe: [time, angle].
			frames = new float[frameCount << 1];
		}

		public int BoneIndex {
			get {
				return boneIndex;
			}
			set {
				boneIndex = value;
			}
		}

		public float[] Frames {
			get {
				return frames;
			}
			set {
				frames = value;
			}
		}

		/// <summary>
		/// Sets the time and angle of the specified keyframe
		/// </summary>
		public void SetFrame (int frameIndex, float time, float angle) {
			frameIndex <<= 1;
			frames[frameIndex] = time;
			frames[frameIndex + FRAME_VALUE] = angle;
		}

		/// <summary>
		/// Applies the timeline to the skeleton.
		/// </summary>
		public override void Apply (Skeleton skeleton, float lastTime, float time, List<Event> firedEvents, float alpha) {
			float[] frames = this.frames;
			if (time < frames[0]) return; // Time is before first frame.

			Bone bone = skeleton.bones[boneIndex];

			// Past the last key, the bone goes to setup rotation plus the last angle. The
			// difference is wrapped into [-180, 180] so it turns the short way: 340 becomes -20.
			if (time >= frames[frames.Length - 2]) { // Time is after last frame.
				float amount = bone.data.rotation + frames[frames.Length - FRAME_VALUE] - bone.rotation;
				while (amount > 180)
					amount -= 360;
				while (amount < -180)
					amount += 360;
				bone.rotation += amount * alpha;
				return;
			}

			// Interpolate between the last frame and the current frame.
			int frameIndex = Animation.binarySearch(frames, time, 2);
			float lastFrameValue = frames[frameIndex - 1];
			float frameTime = frames[frameIndex];
			// Previous key at 1, next at 2, time 1.25 gives percent 0.25. It is clamped to 0 to 1
			// and reshaped by the previous segment's curve.
			float percent = 1 - (time - frameTime) / (frames[frameIndex + PREV_FRAME_TIME] - frameTime);
			percent = GetCurvePercent((frameIndex >> 1) - 1, percent < 0 ? 0 : (percent > 1 ? 1 : percent));

			// The first wrap picks the short way between the two keys. The second wraps the offset
			// from the bone's current rotation before it is blended by alpha.
			float amount2 = frames[frameIndex + FRAME_VALUE] - lastFrameValue;
			while (amount2 > 180)
				amount2 -= 360;
			while (amount2 < -180)
				amount2 += 360;
			amount2 = bone.data.rotation + (lastFrameValue + amount2 * percent) - bone.rotation;
			while (amount2 > 180)
				amount2 -= 360;
			while (amount2 < -180)
				amount2 += 360;
			bone.rotation += amount2 * alpha;
		}
	}
}
