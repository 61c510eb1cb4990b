// Playing a stage: the laser and its reflections, targets and rooms, time and shot limits, stars, the one-shot bonus,
// items on the next shot, pause; through SceneGame, GameBase, CharacterAction and the HUD's buttons.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

public class StageTests : IDisposable
{
	readonly Harness game = new Harness();
	StageModel stage;

	public void Dispose() { game.Dispose(); }

	GameBase gameBase { get { return GameBase.GetInstance(); } }
	GameUIController hud { get { return gameBase.UIBaseObj.GetComponent<GameUIController>(); } }
	GameServer.User user { get { return Harness.Server.UserOf(CookieManager.GetMainToken()); } }
	string screen() { return game.Session.Screen(); }

	// A new user who may play every stage starts stageId with the standard suit; the character has run in.
	void play(int stageId, int suitId = 1)
	{
		game.Call<UserModel>((ok, err) => API_UserCreate.Connect(null, ok, err));
		// The refresh that follows brings this progress and suit into the client cache, where the
		// suit lookup below reads them.
		lock (Harness.Server.Sync) { user.StageId = 9; user.WorldId = 3; if (!user.Suits.Contains(suitId)) user.Suits.Add(suitId); }
		game.Call<UserModel>((ok, err) => API_UserRefresh.Connect(ok, err));
		stage = game.Call<StageModel>((ok, err) => API_StageInfo.Connect(stageId, ok, err));
		var suit = ModelCacheHelper.GetUser().equipments.First(e => e.id == suitId);
		game.Call<StagePlayModel>((ok, err) => API_StagePlay.Connect(stageId, suit.id, r => {
			// CleanLoad runs inside the play answer so the stage loads with its boost value before
			// the call completes.
			SceneGame.CleanLoad(stage, suit, null, r.boostValue, 0, ModelCacheHelper.GetUser().my.money);
			ok(r);
		}, err));
		game.Session.Wait(2);
		// If the stage opened stopped, the shots and taps in the tests would do nothing.
		Assert.False(gameBase.getIsInGameStop());
	}

	void shoot() { Assert.True(game.Session.Tap("ShotButton")); }

	GameObject block(string name) { return gameBase.getRoomDefaultTransform().Find(name).gameObject; }

	[Fact]
	public void TheShotButtonFiresTheLaserAndAHitTargetClearsTheRoom()
	{
		play(1);
		var target = block("Target");
		shoot();
		Assert.False(target.activeSelf);
		Assert.Equal(1, gameBase.getShotCountNowRoom());
		game.Session.Wait(3);
		Assert.Equal(2, gameBase.getNowRoom());
		// Unity reports a destroyed object as false, so this checks that the room was destroyed
		// and not just hidden.
		Assert.False(target);  // the cleared room is gone
	}

	[Fact]
	public void ReflectorBlocksTurnTheLaserToTheTarget()
	{
		play(1);
		shoot();
		game.Session.Wait(3);
		// room 2: the target is above the shot line; the laser turns up at the first reflector (1002), right at the second (1008)
		var shotPoint = CharacterAction.GetInstance().getHumanObj().GetComponent<CharacterAnimationBase>().getShotPoint();
		var target = block("Target");
		var first = block("ReflectUp").GetComponent<BlockInfo>();
		// More than 100 above the shot line, so a straight shot cannot hit the target and a hit
		// needs the reflector.
		Assert.True(target.transform.position.y - shotPoint.transform.position.y > 100);
		first.BLOCK_TYPE = (GameBase.BlockType)1008;   // turning right instead: on along the shot line into a blue block
		shoot();
		Assert.True(target.activeSelf);
		first.BLOCK_TYPE = (GameBase.BlockType)1002;
		shoot();
		Assert.False(target.activeSelf);
	}

	[Fact]
	public void ClearingTheLastRoomSendsTheClearAndShowsTheResult()
	{
		play(1);
		shoot();
		game.Session.Wait(3);
		shoot();
		game.Session.Wait(4);
		Assert.Contains("Menu_Result", screen());
		Assert.Contains("btn_next", screen());   // a first clear
		Assert.Equal(3, user.Stars[1]);
		// The count holds one for each room cleared with its first shot.
		Assert.Equal(2, user.OneShotCount);     // both rooms in one shot
	}

	[Fact]
	public void StarsFollowTheStageConditions()
	{
		play(1);
		// time stage: a star per condition (ms left) reached; the HUD compares the seconds left with them
		Assert.Equal(0f, gameBase.getRankVal(1));
		Assert.Equal(stage.condition2 / 1000f, gameBase.getRankVal(2));
		Assert.Equal(stage.condition3 / 1000f, gameBase.getRankVal(3));
		// getRankPer is a percent of the limit, checked to three decimals. For example, 30000 ms
		// of a 60000 ms limit gives 50.
		Assert.Equal(stage.condition3 / (float)stage.limitValue * 100f, gameBase.getRankPer(3), 3);
		game.Session.Wait(25);   // under 40 s left: two stars
		shoot();
		game.Session.Wait(3);
		shoot();
		game.Session.Wait(4);
		Assert.Equal(2, user.Stars[1]);
		// The score is the ms left, at least condition2 and below condition3.
		Assert.InRange(user.Scores[1], stage.condition2, stage.condition3 - 1);
	}

	[Fact]
	public void AOneShotRoomGivesASecondBackOnce()
	{
		play(1);
		gameBase.GamePause(true);   // the time count stands still
		int left = hud.getXLeastTime();
		gameBase.setOneShotCount(1);
		Assert.Equal(left + 10, hud.getXLeastTime());   // tenths of a second
		gameBase.setOneShotCount(1);
		// A second one-shot call adds nothing, so the bonus is given once.
		Assert.Equal(left + 10, hud.getXLeastTime());
	}

	[Fact]
	public void TheFirstShotOfARoomIsAOneShot()
	{
		play(1);
		shoot();
		Assert.True(CharacterAction.GetInstance().getIsOneShot());
		game.Session.Wait(3);
		block("ReflectUp").SetActive(false);   // the laser now misses
		shoot();
		block("ReflectUp").SetActive(true);
		shoot();
		Assert.False(CharacterAction.GetInstance().getIsOneShot());
		Assert.Equal(2, gameBase.getShotCountNowRoom());
		// Shots are listed by room number: room 1 took one shot and room 2 took two.
		Assert.Equal(new[] { 0, 1, 2 }, gameBase.getShotCountOneRoom());
	}

	[Fact]
	public void AOneShotRoomGivesAShotBackOnAShotStage()
	{
		play(2);
		Assert.Equal(2, gameBase.getLimitType());
		Assert.Equal(stage.limitValue, gameBase.getBulletCount());
		shoot();
		// A one-shot hit on a shot stage gives a bullet back instead of using one.
		Assert.Equal(stage.limitValue + 1, gameBase.getBulletCount());
	}

	[Fact]
	public void AMissedShotCostsABulletAndTheLastOneEndsTheStage()
	{
		play(2);
		block("Target").SetActive(false);   // nothing to hit
		// With two bullets, one miss leaves one and the second miss ends the stage.
		gameBase.setBulletCount(2);
		shoot();
		Assert.Equal(1, gameBase.getBulletCount());
		Assert.False(gameBase.getIsGameOver());
		shoot();
		game.Session.Wait(1);
		Assert.Equal(0, gameBase.getBulletCount());
		Assert.True(gameBase.getIsGameOver());
		Assert.Contains("Menu_Continue", screen());
		// Declining the continue leads to the game-over menu.
		game.Session.Tap("btn_cancel");
		game.Session.Wait(2);
		Assert.Contains("Menu_GameOver/Content/btn_retry", screen());
	}

	[Fact]
	public void TheTimeLimitEndsTheStage()
	{
		play(1);
		// limitValue is in ms. The first wait stops a second short of it and the second goes past
		// it.
		game.Session.Wait(stage.limitValue / 1000f - 1);
		Assert.False(gameBase.getIsGameOver());
		game.Session.Wait(2);
		Assert.True(gameBase.getIsGameOver());
		Assert.Contains("Menu_Continue", screen());
		// A shot after game over is not counted.
		shoot();   // no more shots
		Assert.Equal(0, gameBase.getShotCountNowRoom());
	}

	[Fact]
	public void TheHRaySuitsSkillFiresTheLaserWithoutAShot()
	{
		play(1, 2);
		var target = block("Target");
		Assert.True(game.Session.Tap("SkillButton"));
		Assert.False(target.activeSelf);
		// The skill's laser clears the room without counting a shot.
		Assert.Equal(0, gameBase.getShotCountNowRoom());
		game.Session.Wait(3);
		Assert.Equal(2, gameBase.getNowRoom());
		game.Session.Tap("SkillButton");
		Assert.True(block("Target").activeSelf);   // still recharging
		// Six seconds is enough for the skill to recharge.
		game.Session.Wait(6);
		game.Session.Tap("SkillButton");
		Assert.False(block("Target").activeSelf);
	}

	// on a shot stage the skill recharges over three shots
	[Fact]
	public void AShotStagesSkillRechargesAfterThreeShots()
	{
		play(2, 2);
		var blue = blockTheLine();
		Assert.True(game.Session.Tap("SkillButton"));
		game.Session.Wait(5);
		// Each shot hits the blue block and misses, but it still counts toward the recharge.
		for (int i = 0; i < 3; i++) { shoot(); game.Session.Wait(1); }
		blue.SetActive(false);
		game.Session.Tap("SkillButton");
		Assert.False(block("Target").activeSelf);
	}

	// a blue block in the shot line in front of the target
	GameObject blockTheLine()
	{
		var blue = block("Blue1");
		blue.transform.position = new Vector3(-100, 0, blue.transform.position.z);
		return blue;
	}

	// the Lasting Shot (7) and Beat Ray (9) suits fire again and again: the laser reaches the target once the line is clear
	[Theory]
	[InlineData(7)]
	[InlineData(9)]
	public void TheLastingShotAndBeatRaySuitsKeepFiringTheLaser(int suitId)
	{
		play(1, suitId);
		var blue = blockTheLine();
		Assert.True(game.Session.Tap("SkillButton"));
		Assert.True(block("Target").activeSelf);
		blue.SetActive(false);
		// Half a second is enough for the repeating laser to fire again along the cleared line.
		game.Session.Wait(0.5f);
		Assert.False(block("Target").activeSelf);
		Assert.Equal(0, gameBase.getShotCountNowRoom());
	}

	[Fact]
	public void TheBlockShotSuitsGhostsBobWithoutJitter()
	{
		play(1, 4);
		Assert.True(game.Session.Tap("SkillButton"));
		var ghosts = SkillController.GetInstance().getSkillControllerObj().GetComponentsInChildren<Skill_BlockAction>();
		Assert.Equal(2, ghosts.Length);
		var ys = new float[4][];
		for (int i = 0; i < 4; i++) { Host.Step(); ys[i] = ghosts.Select(g => g.transform.position.y).ToArray(); }
		for (int i = 2; i < 4; i++)
			for (int g = 0; g < 2; g++)
				Assert.InRange(ys[i][g] - 2 * ys[i - 1][g] + ys[i - 2][g], -3.01f, 3.01f);   // the bob turns by 3 a frame
	}

	[Fact]
	public void TheVRaySuitsBeatsGoOnAfterOneFellWhileTheBlocksStood()
	{
		play(1, 3);
		block("Target").SetActive(false);   // the room stays
		SkillController.GetInstance().SkillAction();   // the skill button
		gameBase.setIsBlockMove(false);   // stopped for the first beat, as by a slow bomb
		game.Session.Wait(0.7f);
		gameBase.setIsBlockMove(true);
		game.Session.Wait(0.8f);
		// Three beats in 1.5 s, including one fired while the blocks stood.
		Assert.Equal(3, SkillController.GetInstance().getSkillBackObj().GetComponentsInChildren<HitEffect>().Count(e => e.name.StartsWith("SkillThunder")));
	}

	[Fact]
	public void TheBlastShotSuitsSkillBreaksTheBlocksInItsWay()
	{
		play(1, 8);
		var blue = blockTheLine();
		Assert.True(game.Session.Tap("SkillButton"));
		// The blue block is destroyed, not just hidden.
		Assert.False(blue);
		shoot();
		Assert.False(block("Target").activeSelf);
	}

	[Fact]
	public void AMovingBlockStopsTheLaserOnlyWhileItCrossesTheShotLine()
	{
		play(2);
		shoot();
		game.Session.Wait(3);   // room 2: a red block (MoveBlock) and a blue one cross the shot line in step
		var red = block("RedMove").transform;
		// The loop steps until the red block sits on the shot line. The 150-frame cap makes a
		// block that never arrives fail the test rather than hang it.
		for (int i = 0; i < 150 && Math.Abs(red.position.y) > 1; i++) Host.Step();
		shoot();
		Assert.True(block("Target").activeSelf);
		Assert.True(red.gameObject.activeSelf);
		// Once the block is below -150 the line is clear and the laser reaches the target.
		for (int i = 0; i < 150 && red.position.y > -150; i++) Host.Step();
		shoot();
		Assert.False(block("Target").activeSelf);
	}

	[Fact]
	public void AClockwiseBlockTurnsItsLimitedArc()
	{
		play(1);
		var turner = (GameObject)UnityEngine.Object.Instantiate(block("Blue1"));
		turner.transform.parent = block("Blue1").transform.parent;
		var action = turner.GetComponent<BlockAction>();
		// One move state with both points the same, so the block only turns.
		action.MOVE_STATE_LIMIT = 1;
		action.set_move_point_x = new[] { 0f, 0f };
		action.set_move_point_y = new[] { 160f, 160f };
		action.IsRoling = true; action.IsRolingLeft = false; action.angle = 90; action.LimitAngle = 90;
		game.Session.Wait(2);
		// The block starts at 90 turning clockwise with a 90 limit, so it stops near 0. The range
		// allows a few degrees past it.
		Assert.InRange(action.angle, -7f, 0f);
	}

	[Fact]
	public void ABoughtContinueGivesTheStagesContinueTime()
	{
		play(1);
		// The birthday is set after the stage starts so the continue purchase passes the age step.
		game.Call<EmptyModel>((ok, err) => API_UserAgeUpdateBirthday.Connect(DateTime.Now.Year - 30, 1, ok, err));
		game.Session.Wait(stage.limitValue / 1000f + 1);
		Assert.True(gameBase.getIsGameOver());
		Store.MarkNextPurchasePaid();
		game.Session.Tap("btn_continue");
		game.Session.Tap("btn_ok");   // the purchase result
		game.Session.Wait(1);
		Assert.False(gameBase.getIsGameOver());
		// Time counts down from the stage's continue time, and the range allows up to three
		// seconds gone.
		Assert.InRange(hud.getLeastTimeBasic(), stage.continueValue / 1000f - 3f, stage.continueValue / 1000f);   // counting again
		shoot();
		Assert.Equal(1, gameBase.getShotCountNowRoom());
	}

	[Fact]
	public void PauseFreezesTheTimeCount()
	{
		play(1);
		game.Session.Back();
		Assert.True(gameBase.getIsGamePause());
		Assert.Contains("Menu_Pause", screen());
		float left = hud.getLeastTimeBasic();
		game.Session.Wait(5);
		Assert.Equal(left, hud.getLeastTimeBasic());
		game.Session.Tap("btn_restart");
		Assert.False(gameBase.getIsGamePause());
		game.Session.Wait(2);
		// After the restart, time counts down again.
		Assert.True(hud.getLeastTimeBasic() < left - 1);
	}

	[Fact]
	public void AnItemSlotAppliesToTheNextShot()
	{
		play(1);
		// a yellow block in front of the target stops the laser until the yellow breaker is on
		var yellow = block("Blue1");
		yellow.GetComponent<BlockInfo>().BLOCK_TYPE = GameBase.BlockType.NORMAL_TARGET_YELLOW;
		// The yellow block is placed at the target's height, on the laser's path.
		yellow.transform.position = new Vector3(100, block("Target").transform.position.y, yellow.transform.position.z);
		shoot();
		Assert.True(block("Target").activeSelf);
		Assert.True(yellow.activeSelf);

		game.Session.Tap("ItemButton");
		game.Session.Tap("item_yellow");
		game.Session.Tap("btn_Use");
		game.Session.Wait(1);
		Assert.True(gameBase.getItemSlot((int)WeaponType.YELLOW_BREAK));
		shoot();
		Assert.False(yellow.activeSelf);
		Assert.False(block("Target").activeSelf);
		game.Session.Wait(1);
		Assert.False(gameBase.getItemSlot((int)WeaponType.YELLOW_BREAK));   // slots last one room
	}

	[Fact]
	public void ABreakerSlotAnimatesItsEffect()
	{
		play(1);
		gameBase.setItemSlot((int)WeaponType.YELLOW_BREAK, true);
		var effect = GameObject.Find("YellowBreak").GetComponent<exSprite>();
		// The effect grows from 80 to 96 in 0.2 s.
		Assert.Equal(80f, effect.width);
		game.Session.Wait(0.2f);
		Assert.Equal(96f, effect.width);
	}
}
