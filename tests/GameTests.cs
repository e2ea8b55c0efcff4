/*
 * Checks the scene's scripts by stepping frames and asserting on component fields, sprite
 * positions and recorded sounds. Each test gets its own Scene, whose constructor resets the static
 * engine state before anything runs. Frames repeats Scene.Frame with one button state and one
 * Mouse X value.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static PulsateEffect.ShakeDirection;

// One class, so the tests run one at a time: the engine's state is static.
public class GameTests {
	/// <summary>
	/// xUnit makes a new instance for every test and every theory case, so this initializer builds
	/// a fresh Scene each time.
	/// </summary>
	Scene s = new Scene();

	void Frames(int count, bool held, float mouseX) {
		for (int i = 0; i < count; i++) {
			s.Frame(held, mouseX);
		}
	}

	[Fact]
	public void HandStartsAtTheLowEndOfItsRange() {
		s.Frame(true, 0);
		Assert.Equal((1f, new Vector2(0, -506)), (s.hand.audio.volume, s.hand.handSprite.position));
		Assert.Equal((245, 375, 245), (s.hand.minZ, s.hand.maxZ, s.hand.transform.eulerAngles.z));
		BoxCollider box = s.hand.GetComponent<BoxCollider>();
		Assert.Equal(new Vector3(), box.size);
		// Seven frames in all, 0.14 s of stub time, before the collider's size and center are
		// checked.
		Frames(6, true, 0);
		Assert.Equal((new Vector3(0.4f, 0.25f, 50), new Vector3(0, 0.48f, 2)), (box.size, box.center));
	}

	[Fact]
	public void SwipeTurnsAgainstMouseXWithinItsRangeAndSwishesAtMostEveryFifthSecond() {
		// 50 frames is 1 s, which leaves room for 4 or 5 swishes at one per fifth of a second,
		// depending on whether the first one falls at the start.
		Frames(50, true, -6);
		Assert.Equal((9f, 9f, true), (s.hand.swipeDir, s.model.swipeDir, GameModel.hasTouchedScreen));
		Assert.Equal((375f, "backSide"), (s.hand.transform.eulerAngles.z, s.hand.handSprite.animation));
		var played = s.model.audio.played;
		Assert.InRange(played.Count, 4, 5);
		Assert.All(played, clip => Assert.Contains(clip, s.model.swishSounds));
		int count = played.Count;
		Frames(50, true, 5);
		Assert.Equal((245f, "upSide"), (s.hand.transform.eulerAngles.z, s.hand.handSprite.animation));
		Assert.Equal(count, played.Count);
		s.Frame(false, 0);
		Assert.Equal(0, s.hand.swipeDir);
		Assert.False(s.hand.swiping || GameModel.hasTouchedScreen);
	}

	[Fact]
	public void IdleHandTracesItsLoop() {
		Frames(25, false, 0);
		Vector2 p = s.hand.handSprite.position;
		// If x is a·sin(3t), dividing by sin(3t) gives a; after 25 frames t is 0.5 s and sin(1.5)
		// is about 0.997, so the division is safe.
		float amplitude = p.x / Mathf.Sin(3 * Time.time);
		Assert.InRange(amplitude, 5, 10);
		Assert.Equal(-506 + amplitude * Mathf.Sin(4.5f * Time.time), p.y, 3);
	}

	[Fact]
	public void PausedGameStartsNoSwipeAndOverSlappedFreezesTheHand() {
		s.model.gamePaused = true;
		Frames(5, true, -6);
		Assert.False(s.hand.swiping || GameModel.hasTouchedScreen);
		// The new Scene clears the engine, which discards every object of the first one.
		s = new Scene();
		s.model.overSlapped = true;
		Frames(5, false, 0);
		Frames(5, true, -6);
		Assert.Equal((new Vector2(0, -506), 245f), (s.hand.handSprite.position, s.hand.curRot.z));
	}

	[Fact]
	public void OuyaTurnsSlower() {
		s.model.runningPlatform = "OUYA";
		Application.isEditor = false;
		Frames(3, true, -6);
		Assert.Equal(7.2f, s.hand.swipeDir, 4);
		// Three frames at 7.2 per second times 0.02 s times 20 add 8.64, so z is expected at
		// 253.64.
		Assert.Equal(245 + 3 * 7.2f * 0.02f * 20, s.hand.curRot.z, 3);
	}

	[Fact]
	public void PulseOffsetsBothAxesAndChangesAmplitudeWithinFiveOfTheStart() {
		// Each frame until the amplitude first changes, the scale must follow 64 + 3·sin(4t); the
		// 10 s bound stops a run where it never changes.
		while (s.pulse.pulseAmplitude == 3) {
			s.Frame(false, 0);
			Vector3 scale = s.pulse.transform.localScale;
			Assert.Equal(64 + 3 * Mathf.Sin(4 * Time.time), scale.x, 3);
			Assert.Equal(scale.x, scale.y);
			Assert.InRange(Time.time, 0, 10);
		}
		Assert.InRange(s.pulse.pulseAmplitude, 1, 8);
	}

	[Theory]
	[InlineData(None)]
	[InlineData(SideWays)]
	[InlineData(UpAndDown)]
	[InlineData(Both)]
	public void ShakeMovesAlongItsDirectionThenRests(PulsateEffect.ShakeDirection direction) {
		s.pulse.shakeDir = direction;
		s.pulse.transform.position = new Vector3(10, 20, 0);
		bool shook = false;
		// The 15 s cap ends the None case, where the sprite never moves and shook stays false.
		while (!shook && Time.time < 15) {
			s.Frame(false, 0);
			Vector2 p = s.pulse.sprite.position;
			// The bounds of 10 ± 6 and 20 ± 6 come from shakeAmplitude 6 in Scene, and an axis
			// outside the direction must stay exactly at its start.
			Assert.InRange(p.x, direction == UpAndDown ? 10 : 4, direction == UpAndDown ? 10 : 16);
			Assert.InRange(p.y, direction == SideWays ? 20 : 14, direction == SideWays ? 20 : 26);
			shook = p.x != 10 || p.y != 20;
		}
		Assert.Equal(direction != None, shook);
		// After 1 s more of frames, the sprite must be back at its start.
		Frames(50, false, 0);
		Assert.Equal(new Vector2(10, 20), s.pulse.sprite.position);
	}

	[Fact]
	public void SplashesFlyApartAndAreRemovedPast500Units() {
		s.Frame(false, 0);
		Assert.InRange(s.left.speedX, -1820, -1040);
		Assert.InRange(s.right.speedX, 1040, 1820);
		Assert.True(s.left.sprite.position.x < 0 && s.right.sprite.position.x > 0);
		SplashSpray[] splashes = { s.left, s.right };
		Assert.All(splashes, x => Assert.Equal(64, x.sprite.size.y));
		Assert.All(splashes, x => Assert.InRange(x.sprite.size.x, 32, 63));
		// Runs until both splashes are destroyed; each one must stay within 500 units of its start
		// while it lives, and the whole run within 1 s.
		while (s.left || s.right) {
			Assert.All(splashes.Where(x => x), x => Assert.InRange(Vector3.Distance(x.startPos, x.sprite.position), 0, 500));
			s.Frame(false, 0);
			Assert.InRange(Time.time, 0, 1);
		}
	}
}
