// A small stand-in for the Spine runtime pieces that src/Spine and Element call, written from
// their callers: bones with a setup pose, a skeleton holding them, and the curve timelines that
// RotateTimeline and ScaleTimeline build on. Curves are linear only.
using System.Collections.Generic;

namespace Spine {
	/// <summary>
	/// An animation event; only its name is kept.
	/// </summary>
	public class Event {
		public string Name { get; set; }

		public Event (string name = null) {
			Name = name;
		}
	}

	/// <summary>
	/// The setup pose of a bone.
	/// </summary>
	public class BoneData {
		internal float x, y, rotation, scaleX = 1, scaleY = 1;

		public float X { get { return x; } set { x = value; } }
		public float Y { get { return y; } set { y = value; } }
		public float Rotation { get { return rotation; } set { rotation = value; } }
		public float ScaleX { get { return scaleX; } set { scaleX = value; } }
		public float ScaleY { get { return scaleY; } set { scaleY = value; } }
	}

	/// <summary>
	/// A bone's current local pose, starting at the setup pose of its data.
	/// </summary>
	public class Bone {
		internal BoneData data;
		internal float x, y, rotation, scaleX, scaleY;

		public Bone (BoneData data) {
			this.data = data;
			SetToSetupPose();
		}

		public BoneData Data { get { return data; } }
		public float X { get { return x; } }
		public float Y { get { return y; } }
		public float Rotation { get { return rotation; } }
		public float ScaleX { get { return scaleX; } }
		public float ScaleY { get { return scaleY; } }

		public void SetToSetupPose () {
			x = data.x;
			y = data.y;
			rotation = data.rotation;
			scaleX = data.scaleX;
			scaleY = data.scaleY;
		}
	}

	/// <summary>
	/// Bones in index order, plus the tint Element sets.
	/// </summary>
	public class Skeleton {
		internal List<Bone> bones = new List<Bone>();

		public float R = 1, G = 1, B = 1;

		public Skeleton (params BoneData[] data) {
			foreach (BoneData boneData in data)
				bones.Add(new Bone(boneData));
		}

		public List<Bone> Bones { get { return bones; } }
	}

	public static class Animation {
		/// <summary>
		/// Returns the index (a multiple of step, at least step) of the first frame whose time is
		/// greater than target, or the last frame when none is.
		/// </summary>
		internal static int binarySearch (float[] values, float target, int step) {
			int low = 1, high = values.Length / step - 1;
			while (low < high) {
				int middle = (low + high) >> 1;
				if (values[middle * step] > target)
					high = middle;
				else
					low = middle + 1;
			}
			return low * step;
		}
	}

	/// <summary>
	/// A timeline whose segments between keyframes could be reshaped by a curve; here every
	/// segment is linear.
	/// </summary>
	public abstract class CurveTimeline {
		private readonly int frameCount;

		public CurveTimeline (int frameCount) {
			this.frameCount = frameCount;
		}

		public int FrameCount { get { return frameCount; } }

		public abstract void Apply (Skeleton skeleton, float lastTime, float time, List<Event> firedEvents, float alpha);

		/// <summary>
		/// Reshapes the percent through the segment after frameIndex; linear returns it unchanged.
		/// </summary>
		public float GetCurvePercent (int frameIndex, float percent) {
			return percent;
		}
	}

	/// <summary>
	/// Moves a bone by an offset from its setup position.
	/// </summary>
	public class TranslateTimeline : CurveTimeline {
		protected const int PREV_FRAME_TIME = -3;
		protected const int FRAME_X = 1;
		protected const int FRAME_Y = 2;

		internal int boneIndex;
		internal float[] frames;

		public TranslateTimeline (int frameCount)
			: base(frameCount) {
			// Three slots per keyframe: [time, x, y].
			frames = new float[frameCount * 3];
		}

		public int BoneIndex { get { return boneIndex; } set { boneIndex = value; } }

		public float[] Frames { get { return frames; } set { frames = value; } }

		public void SetFrame (int frameIndex, float time, float x, float y) {
			frameIndex *= 3;
			frames[frameIndex] = time;
			frames[frameIndex + FRAME_X] = x;
			frames[frameIndex + FRAME_Y] = y;
		}

		public override void Apply (Skeleton skeleton, float lastTime, float time, List<Event> firedEvents, float alpha) {
			float[] frames = this.frames;
			if (time < frames[0]) return; // Time is before first frame.

			Bone bone = skeleton.bones[boneIndex];
			float x, y;
			if (time >= frames[frames.Length - 3]) { // Time is after last frame.
				x = frames[frames.Length - 2];
				y = frames[frames.Length - 1];
			} else {
				int frameIndex = Animation.binarySearch(frames, time, 3);
				float frameTime = frames[frameIndex];
				float percent = 1 - (time - frameTime) / (frames[frameIndex + PREV_FRAME_TIME] - frameTime);
				percent = GetCurvePercent(frameIndex / 3 - 1, percent < 0 ? 0 : (percent > 1 ? 1 : percent));
				float lastFrameX = frames[frameIndex - 2];
				float lastFrameY = frames[frameIndex - 1];
				x = lastFrameX + (frames[frameIndex + FRAME_X] - lastFrameX) * percent;
				y = lastFrameY + (frames[frameIndex + FRAME_Y] - lastFrameY) * percent;
			}
			bone.x += (bone.data.x + x - bone.x) * alpha;
			bone.y += (bone.data.y + y - bone.y) * alpha;
		}
	}
}

namespace Spine {
	// The Spine runtime's animation state, as far as Element uses it: the animation asked for.
	public class AnimationState {
		public string current;
		public void SetAnimation(int trackIndex, string animationName, bool loop) { current = animationName; }
	}
}

// Stand-in for spine-unity's SkeletonAnimation component: a skeleton, its state and time scale.
public class SkeletonAnimation : UnityEngine.MonoBehaviour {
	public Spine.Skeleton skeleton = new Spine.Skeleton();
	public Spine.AnimationState state = new Spine.AnimationState();
	public float timeScale = 1;
}
