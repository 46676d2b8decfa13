/*
 * Maps a level number to an endless DOTween rotation of a transform about its Z axis, or to null
 * for levels whose target stays still. getSequenceForLevel adds 9000 to the level and checks the
 * stop list first. It then walks a chain of per-level branches. Each branch either calls
 * constanceTrack for one relative step that loops incrementally, or fills parallel rotates and
 * pauses lists and hands them to rotateSequence, which chains tweens and intervals and loops the
 * result. Levels that match no branch fall back to a 30 degree linear step whose sign comes from
 * the other-direction list. Both static lists are filled once in the static constructor and are
 * only read after that.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class TargetMoveTrack
{
    /// <summary>
    /// Offset level numbers, already including the 9000 added in getSequenceForLevel, for which no
    /// sequence is built and the target does not move.
    /// </summary>
    static List<int> stopTargetLevels;
    /// <summary>
    /// Offset level numbers whose fallback 30 degree step turns with a positive sign instead of the
    /// default negative one. The list is only consulted when no earlier branch in
    /// getSequenceForLevel has matched the level.
    /// </summary>
    static List<int> otherDirectionTargetLevels;

    /// <summary>
    /// Runs once before the first use of the class, so both lists are complete before
    /// getSequenceForLevel calls Contains on them.
    /// </summary>
    static TargetMoveTrack()
    {

        stopTargetLevels = new List<int>();
        stopTargetLevels.Add(9001);
        stopTargetLevels.Add(9171);
        stopTargetLevels.Add(9193);
        stopTargetLevels.Add(9070);
        stopTargetLevels.Add(9137);
        stopTargetLevels.Add(9162);
        stopTargetLevels.Add(9128);
        stopTargetLevels.Add(9121);
        stopTargetLevels.Add(9151);
        stopTargetLevels.Add(9016);
        stopTargetLevels.Add(9182);
        stopTargetLevels.Add(9027);
        stopTargetLevels.Add(9035);
        stopTargetLevels.Add(9200);
        stopTargetLevels.Add(9203);
        stopTargetLevels.Add(9204);
        stopTargetLevels.Add(9205);


        otherDirectionTargetLevels = new List<int>();
        otherDirectionTargetLevels.Add(9006);
        otherDirectionTargetLevels.Add(9012);
        otherDirectionTargetLevels.Add(9023);
        otherDirectionTargetLevels.Add(9048);
        otherDirectionTargetLevels.Add(9049);
        otherDirectionTargetLevels.Add(9056);
        otherDirectionTargetLevels.Add(9051);
        otherDirectionTargetLevels.Add(9057);
        otherDirectionTargetLevels.Add(9093);
        otherDirectionTargetLevels.Add(9117);
        otherDirectionTargetLevels.Add(9119);
        otherDirectionTargetLevels.Add(9085);
        otherDirectionTargetLevels.Add(9174);
        otherDirectionTargetLevels.Add(9135);
        otherDirectionTargetLevels.Add(9191);
    }


    /// <summary>
    /// Returns a sequence that is already set to loop forever, or null for stop levels, so callers
    /// must test for null before playing or pausing it. The first branch whose level test matches
    /// decides the result, and later branches never see that level.
    /// </summary>
    public static Sequence getSequenceForLevel(Transform myTarget, int level)
    {
        // Every comparison below and both lists use the offset numbers, so level 3 is matched as
        // 9003.
        level = level + 9000;

        // Only the branches that call rotateSequence fill these lists. A pause at index i belongs
        // to the rotation at the same index, and constanceTrack branches ignore both lists.
        List<RotateDef> rotates = new List<RotateDef>();
        List<float> pauses = new List<float>();

        // Null here means no motion at all; TargetPackMove skips play and pause calls when it gets
        // null.
        if (stopTargetLevels.Contains(level))
        {
            return null;
        }

        if (level == 9084)
        {
            // Handled by its own builder because it nests a looped tween and a looped
            // sub-sequence, which the flat lists cannot describe.
            return compoundSequenceLevel(myTarget);
        }


        if (level == 9003)
        {
            // Slowest continuous drift: minus 20 degrees every 1 second with linear easing,
            // repeating without end.
            return constanceTrack(myTarget, 20, -1, Ease.Linear);
        }

        if (level == 9198)
        {
            // A full relative turn over 6.5 seconds whose OutCirc ease starts fast and slows
            // toward the end, so the speed visibly pulses once per turn.
            return constanceTrack(myTarget, 360, -1, Ease.OutCirc, 6.5f);
        }

        if (level == 9124)
        {
            return constanceTrack(myTarget, 360, -1, Ease.Linear, 7.5f);
        }

        if (level == 9138)
        {
            return constanceTrack(myTarget, 360, -1, Ease.Linear, 5.3f);
        }

        if (level == 9011)
        {
            // One relative full turn with a Restart loop. Because 360 degrees brings the target
            // back to the same facing, the jump back to the start is not visible.
            rotates.Add(new RotateDef(360, 1, 1.5f, Ease.Linear, true));
            return rotateSequence(myTarget, rotates, pauses, LoopType.Restart);
        }

        if (level == 9158)
        {
            rotates.Add(new RotateDef(360, 1, 4.1f, Ease.Linear, true));
            return rotateSequence(myTarget, rotates, pauses, LoopType.Restart);
        }

        if (level == 9021 || level == 9054)
        {
            // 90 degree relative steps of 1 second. The OutBack ease overshoots each step slightly
            // before settling, giving a ticking motion.
            return constanceTrack(myTarget, 90, 1, Ease.OutBack);
        }

        if (level == 9174 || level == 9201)
        {
            return constanceTrack(myTarget, 90, 1, Ease.OutBack, 2.5f);
        }

        if (level == 9038)
        {
            return constanceTrack(myTarget, 138, 1, Ease.OutBack, 2.1f);
        }

        if (level == 9063)
        {
            return constanceTrack(myTarget, 135, 1, Ease.OutBack, 2f);
        }

        if (level == 9034)
        {
            return constanceTrack(myTarget, 155, -1, Ease.InOutBack, 2.5f);
        }

        if (level == 9159 || level == 9029)
        {
            return constanceTrack(myTarget, 125, 1, Ease.OutBack, 4f);
        }

        // A shared 60 degree, 1 second OutBack step for several levels, matched only if no earlier
        // branch took the level.
        if (level == 9024 || level == 9039 || level == 9117 || level == 9102 || level == 9160 || level == 9156 || level == 9084)
        {
            return constanceTrack(myTarget, 60, 1, Ease.OutBack, 1f);
        }

        if (level == 9181)
        {
            return constanceTrack(myTarget, 60, 1, Ease.InOutBack, 1.9f);
        }

        if (level == 9152)
        {
            return constanceTrack(myTarget, 45, 1, Ease.OutBack, 1.3f);
        }

        if (level == 9163)
        {
            return constanceTrack(myTarget, 45, 1, Ease.OutBack, 1.45f);
        }

        if (level == 9164)
        {
            // Turns 90 degrees over 2.7 seconds, then waits 2.5 seconds; with an Incremental loop
            // each cycle is meant to carry on from the previous end angle.
            rotates.Add(new RotateDef(90, 1, 2.7f, Ease.OutBack, true));
            pauses.Add(2.5f);
            return rotateSequence(myTarget, rotates, pauses, LoopType.Incremental);
        }

        if (level == 9195)
        {
            return constanceTrack(myTarget, 60, 1, Ease.OutBack, 1.7f);
        }

        if (level == 9050)
        {
            return constanceTrack(myTarget, 120, -1, Ease.OutBounce, 2.5f);
        }

        if (level == 9043)
        {
            return constanceTrack(myTarget, 120, -1, Ease.OutCubic, 1.5f);
        }

        if (level == 9045)
        {
            return constanceTrack(myTarget, 165, 1, Ease.OutCubic, 1.5f);
        }

        if (level == 9186)
        {
            return constanceTrack(myTarget, 135, 1, Ease.OutCirc, 4.7f);
        }

        if (level == 9185)
        {
            return constanceTrack(myTarget, 135, 1, Ease.OutCirc, 3.5f);
        }

        if (level == 9103)
        {
            return constanceTrack(myTarget, 180, 1, Ease.InOutCirc, 3.5f);
        }

        if (level == 9078)
        {
            return constanceTrack(myTarget, 210, 1, Ease.InOutCubic, 4f);
        }

        if (level == 9076)
        {
            return constanceTrack(myTarget, 180, 1, Ease.InOutCubic, 4f);
        }

        if (level == 9165)
        {
            return constanceTrack(myTarget, 93, -1, Ease.InOutCubic, 4f);
        }

        // With pauseBefore true, each 90 degree step waits pauseTime first and then turns for 1
        // second. Four steps add up to a full 360 degrees, so a Restart loop starts again from the
        // same facing.
        if (level == 9080)
        {
            float pauseTime = 2f;
            pauses.Add(pauseTime);
            rotates.Add(new RotateDef(90, -1, 1f, Ease.Linear, true));

            pauses.Add(pauseTime);
            rotates.Add(new RotateDef(90, -1, 1f, Ease.Linear, true));

            pauses.Add(pauseTime);
            rotates.Add(new RotateDef(90, -1, 1f, Ease.Linear, true));

            pauses.Add(pauseTime);
            rotates.Add(new RotateDef(90, -1, 1f, Ease.Linear, true));

            return rotateSequence(myTarget, rotates, pauses, LoopType.Restart, true);

        }

        if (level == 9167 || level == 9166)
        {
            float pauseTime = 2f;
            // The second level waits 1.75 seconds before each quarter turn instead of 2, so one
            // full cycle takes 4 times 2.75, which is 11 seconds, instead of 12.
            if (level == 9166)
            {
                pauseTime = 1.75f;
            }
            pauses.Add(pauseTime);
            rotates.Add(new RotateDef(90, -1, 1f, Ease.Linear, true));

            pauses.Add(pauseTime);
            rotates.Add(new RotateDef(90, -1, 1f, Ease.Linear, true));

            pauses.Add(pauseTime);
            rotates.Add(new RotateDef(90, -1, 1f, Ease.Linear, true));

            pauses.Add(pauseTime);
            rotates.Add(new RotateDef(90, -1, 1f, Ease.Linear, true));

            return rotateSequence(myTarget, rotates, pauses, LoopType.Restart, true);

        }

        if (level == 9168)
        {
            // With pauseBefore false, each pause follows its turn: 0.5 seconds turning plus 1.5
            // seconds waiting, four times, gives an 8 second cycle and 360 degrees in total.
            rotates.Add(new RotateDef(90, -1, 0.5f, Ease.Linear, true));
            pauses.Add(1.5f);
            rotates.Add(new RotateDef(90, -1, 0.5f, Ease.Linear, true));
            pauses.Add(1.5f);
            rotates.Add(new RotateDef(90, -1, 0.5f, Ease.Linear, true));
            pauses.Add(1.5f);
            rotates.Add(new RotateDef(90, -1, 0.5f, Ease.Linear, true));
            pauses.Add(1.5f);
            return rotateSequence(myTarget, rotates, pauses, LoopType.Restart);
        }

        if (level == 9149)
        {
            // Eight 45 degree steps sum to 360 degrees, so the Restart loop resumes from the same
            // facing. Each step takes 0.5 plus 2 seconds, which makes a 20 second cycle.
            for(int i = 1; i <= 8; i++)
            {
                rotates.Add(new RotateDef(45, -1, 0.5f, Ease.Linear, true));
                pauses.Add(2f);
            }
            return rotateSequence(myTarget, rotates, pauses, LoopType.Restart);
        }

        if (level == 9065)
        {
            // Not relative, so 210 is an absolute Z target rather than a step. The Yoyo loop then
            // plays the bouncing turn forward and back in turn.
            rotates.Add(new RotateDef(210, 1, 5f, Ease.OutBounce, false));
            return rotateSequence(myTarget, rotates, pauses, LoopType.Yoyo);
        }

        if (level == 9087)
        {
            rotates.Add(new RotateDef(210, -1, 3.5f, Ease.OutBounce, false));
            return rotateSequence(myTarget, rotates, pauses, LoopType.Yoyo);
        }

        if (level == 9088)
        {
            // FastBeyond360 lets the absolute 720 degree target be reached by two full turns
            // instead of being wrapped to the shortest path.
            rotates.Add(new RotateDef(720, 1, 8f, Ease.OutBounce, false));
            return rotateSequence(myTarget, rotates, pauses, LoopType.Yoyo);
        }

        if (level == 9155)
        {
            rotates.Add(new RotateDef(720, 1, 3f, Ease.Linear, false));
            return rotateSequence(myTarget, rotates, pauses, LoopType.Yoyo);
        }

        if (level == 9161)
        {
            rotates.Add(new RotateDef(720, 1, 6f, Ease.Linear, false));
            return rotateSequence(myTarget, rotates, pauses, LoopType.Yoyo);
        }

        if (level == 9106 || level == 9202)
        {
            rotates.Add(new RotateDef(715, -1, 8.8f, Ease.Linear, false));
            return rotateSequence(myTarget, rotates, pauses, LoopType.Yoyo);
        }

        if (level == 9114)
        {
            rotates.Add(new RotateDef(715, -1, 11.8f, Ease.Linear, false));
            return rotateSequence(myTarget, rotates, pauses, LoopType.Yoyo);
        }

        if (level == 9112 || level == 9077)
        {
            // A 70 degree relative step under InOutBounce with an Incremental loop, so the step
            // angle does not divide a full turn evenly.
            rotates.Add(new RotateDef(70, -1, 2.5f, Ease.InOutBounce, true));
            return rotateSequence(myTarget, rotates, pauses, LoopType.Incremental);
        }

        if (level == 9061)
        {
            return constanceTrack(myTarget, 100, 1, Ease.OutCubic, 2.1f);
        }

        if (level == 9157)
        {
            return constanceTrack(myTarget, 95, -1, Ease.OutCubic, 3.5f);
        }

        if (level == 9148)
        {
            rotates.Add(new RotateDef(90, -1, 4f, Ease.InOutBounce, true));
            return rotateSequence(myTarget, rotates, pauses, LoopType.Incremental);
        }

        if (level == 9189)
        {
            return constanceTrack(myTarget, 155, -1, Ease.OutCubic, 2.3f);
        }

        if (level == 9177 || level == 9131)
        {
            return constanceTrack(myTarget, 155, -1, Ease.OutCubic, 3.5f);
        }

        if (level == 9111)
        {
            return constanceTrack(myTarget, 165, 1, Ease.OutBounce, 2.9f);
        }

        if (level == 9060)
        {
            rotates.Add(new RotateDef(520, 1, 8f, Ease.InOutBounce, false));
            return rotateSequence(myTarget, rotates, pauses, LoopType.Yoyo);
        }

        if (level == 9037)
        {
            rotates.Add(new RotateDef(540, 1, 8f, Ease.InOutBounce, false));
            return rotateSequence(myTarget, rotates, pauses, LoopType.Yoyo);
        }

        if (level == 9120)
        {
            // The durations start at 5 seconds and drop by 0.4 while they stay above 3, so each
            // later full turn is faster; Yoyo then replays the run in reverse.
            for (float f = 5; f > 3; f = f - 0.4f)
            {
                rotates.Add(new RotateDef(360, 1, f, Ease.Linear, true));
            }
            return rotateSequence(myTarget, rotates, pauses, LoopType.Yoyo);
        }

        if (level == 9082 || level == 9134)
        {
            rotates.Add(new RotateDef(540, 1, 12f, Ease.InOutBounce, false));
            return rotateSequence(myTarget, rotates, pauses, LoopType.Yoyo);
        }

        if (level == 9115)
        {
            // Six 90 degree steps add up to 540 degrees before the Yoyo loop turns the whole run
            // back the other way.
            for (int i = 1; i <= 6; i++)
            {
                rotates.Add(new RotateDef(90, -1, 0.5f, Ease.Linear, true));
                pauses.Add(1.5f);
            }
            return rotateSequence(myTarget, rotates, pauses, LoopType.Yoyo);
        }

        if (level == 9090)
        {
            for (int i = 1; i <= 5; i++)
            {
                // Five quick 65 degree OutQuint steps, each followed by a 0.3 second pause,
                // covering 325 degrees before the Yoyo reversal.
                rotates.Add(new RotateDef(65, -1, 0.5f, Ease.OutQuint, true));
                pauses.Add(0.3f);
            }
            return rotateSequence(myTarget, rotates, pauses, LoopType.Yoyo);
        }

        if (level == 9129)
        {
            for (int i = 1; i <= 9; i++)
            {
                rotates.Add(new RotateDef(75, -1, 1.2f, Ease.OutQuint, true));
                pauses.Add(0.7f);
            }
            return rotateSequence(myTarget, rotates, pauses, LoopType.Yoyo);
        }

        if (level == 9190)
        {
            for (int i = 1; i <= 6; i++)
            {
                rotates.Add(new RotateDef(90, -1, 0.5f, Ease.OutQuint, true));
                pauses.Add(2.8f);
            }
            // With pauseBefore true, each 2.8 second wait comes before its 0.5 second turn, so one
            // cycle is 6 times 3.3, which is 19.8 seconds, for 540 degrees.
            return rotateSequence(myTarget, rotates, pauses, LoopType.Incremental,true);
        }

        if (level == 9143)
        {
            for (int i = 1; i <= 6; i++)
            {
                rotates.Add(new RotateDef(60, -1, 0.5f, Ease.OutQuint, true));
                pauses.Add(3f);
            }
            // Six 60 degree steps make exactly 360 degrees, so Restart resumes from the same
            // facing after a 21 second cycle.
            return rotateSequence(myTarget, rotates, pauses, LoopType.Restart, true);
        }

        if (level == 9052)
        {
            for (int i = 1; i <= 8; i++)
            {
                rotates.Add(new RotateDef(90, -1, 0.5f, Ease.Linear, true));
                pauses.Add(2.5f);
            }
            return rotateSequence(myTarget, rotates, pauses, LoopType.Yoyo);
        }

        if (level == 9044)
        {
            for (int i = 1; i <= 6; i++)
            {
                rotates.Add(new RotateDef(60, 1, 0.5f, Ease.Linear, true));
                pauses.Add(2.5f);
            }
            return rotateSequence(myTarget, rotates, pauses, LoopType.Yoyo);
        }

        if (level == 9064 || level == 9081 || level == 9096)
        {
            // A very slow absolute 1080 degree target over 40 seconds with InOutBounce, played
            // forward and back by Yoyo.
            rotates.Add(new RotateDef(1080, 1, 40, Ease.InOutBounce, false));
            return rotateSequence(myTarget, rotates, pauses, LoopType.Yoyo);
        }

        if (level == 9083)
        {
            // All three entries are absolute 720 degree targets, not steps, and their durations
            // shrink from 15 to 12 to 9 seconds. Each is followed by a 0.5 second pause.
            rotates.Add(new RotateDef(720, 1, 15f, Ease.Linear, false));
            pauses.Add(0.5f);

            rotates.Add(new RotateDef(720, 1, 12f, Ease.Linear, false));
            pauses.Add(0.5f);

            rotates.Add(new RotateDef(720, 1, 9f, Ease.Linear, false));
            pauses.Add(0.5f);

            return rotateSequence(myTarget, rotates, pauses, LoopType.Yoyo);
        }

        if (level == 9199)
        {
            rotates.Add(new RotateDef(720, 1, 10f, Ease.Linear, false));
            pauses.Add(1.3f);

            rotates.Add(new RotateDef(720, 1, 7.5f, Ease.Linear, false));
            pauses.Add(1.5f);

            rotates.Add(new RotateDef(720, 1, 5f, Ease.Linear, false));
            pauses.Add(1.1f);

            return rotateSequence(myTarget, rotates, pauses, LoopType.Yoyo);
        }

        if (level == 9130)
        {
            // A relative 210 degree swing that Yoyo plays back, so the target rocks between two
            // angles instead of drifting.
            rotates.Add(new RotateDef(210, -1, 5.5f, Ease.InOutCubic, true));
            return rotateSequence(myTarget, rotates, pauses, LoopType.Yoyo);
        }

        if (level == 9136)
        {
            rotates.Add(new RotateDef(720, 1, 11f, Ease.Linear, false));
            pauses.Add(0.8f);
            return rotateSequence(myTarget, rotates, pauses, LoopType.Yoyo);
        }

        if (level == 9075)
        {
            rotates.Add(new RotateDef(60, -1, 4f, Ease.InOutCubic, true));
            return rotateSequence(myTarget, rotates, pauses, LoopType.Yoyo);
        }

        if (level == 9147)
        {
            rotates.Add(new RotateDef(60, 1, 2.5f, Ease.InOutCubic, true));
            return rotateSequence(myTarget, rotates, pauses, LoopType.Yoyo);
        }

        if (level == 9188)
        {
            rotates.Add(new RotateDef(30, -1, 2.5f, Ease.InOutCubic, true));
            return rotateSequence(myTarget, rotates, pauses, LoopType.Yoyo);
        }

        if (level == 9206 || level == 9207)
        {
            rotates.Add(new RotateDef(40, -1, 2.5f, Ease.InOutCubic, true));
            return rotateSequence(myTarget, rotates, pauses, LoopType.Yoyo);
        }

        if (level == 9107)
        {
            rotates.Add(new RotateDef(30, -1, 2.5f, Ease.InOutCubic, true));
            return rotateSequence(myTarget, rotates, pauses, LoopType.Yoyo);
        }

        if (level == 9179||level == 9175)
        {
            rotates.Add(new RotateDef(90, -1, 3.5f, Ease.InOutCubic, true));
            return rotateSequence(myTarget, rotates, pauses, LoopType.Yoyo);
        }

        if (level == 9099)
        {
            rotates.Add(new RotateDef(140, -1, 6f, Ease.InOutCubic, true));
            return rotateSequence(myTarget, rotates, pauses, LoopType.Yoyo);
        }

        if (level == 9180)
        {
            rotates.Add(new RotateDef(120, -1, 4f, Ease.InOutCubic, true));
            return rotateSequence(myTarget, rotates, pauses, LoopType.Yoyo);
        }

        if (level == 9110)
        {
            rotates.Add(new RotateDef(120, -1, 4f, Ease.InOutCubic, true));
            return rotateSequence(myTarget, rotates, pauses, LoopType.Yoyo);
        }

        if (level == 9172)
        {
            rotates.Add(new RotateDef(450, -1, 8.5f, Ease.OutCirc, true));
            return rotateSequence(myTarget, rotates, pauses, LoopType.Yoyo);
        }

        // Matched only by levels that no earlier branch caught: a 350 degree relative swing, eased
        // out, played back and forth.
        if (level == 9142 || level == 9095 || level == 9169 || level == 9172)
        {
            rotates.Add(new RotateDef(350, -1, 5.5f, Ease.OutCirc, true));
            return rotateSequence(myTarget, rotates, pauses, LoopType.Yoyo);
        }

        if (level == 9170)
        {
            rotates.Add(new RotateDef(120, -1, 4.5f, Ease.OutCirc, true));
            return rotateSequence(myTarget, rotates, pauses, LoopType.Yoyo);
        }

        if (level == 9140 || level == 9032 || level == 9109 || level == 9068 || level == 9116)
        {
            // Durations fall by 0.2 seconds from 2.5 while above 1, which gives eight full turns
            // lasting 2.5 down to 1.1 seconds before the Yoyo reversal.
            for (float f = 2.5f; f > 1; f = f - 0.2f)
            {
                rotates.Add(new RotateDef(360, 1, f, Ease.Linear, true));
            }
            return rotateSequence(myTarget, rotates, pauses, LoopType.Yoyo);
        }

        if (level == 9042 || level == 9113)
        {
            // Durations grow by 0.2 seconds from 1 up to about 2, so each later full turn is
            // slower.
            for (float f = 1; f <= 2; f = f + 0.2f)
            {
                rotates.Add(new RotateDef(360, 1, f, Ease.Linear, true));
            }
            return rotateSequence(myTarget, rotates, pauses, LoopType.Yoyo);
        }

        if (level == 9079 || level == 9053)
        {
            // Half turns whose durations grow by 0.3 seconds from 1.2 up to about 2.4, with no
            // pauses between them.
            for (float f = 1.2f; f <= 2.4; f = f + 0.3f)
            {
                rotates.Add(new RotateDef(180, 1, f, Ease.Linear, true));
            }
            return rotateSequence(myTarget, rotates, pauses, LoopType.Yoyo);
        }

        if (level == 9086)
        {
            for (float f = 2f; f <= 3.8; f = f + 0.3f)
            {
                rotates.Add(new RotateDef(180, 1, f, Ease.Linear, true));
                pauses.Add(0.2f);
            }
            return rotateSequence(myTarget, rotates, pauses, LoopType.Yoyo);
        }

        if (level == 9123)
        {
            for (float f = 1.2f; f <= 2.4; f = f + 0.3f)
            {
                rotates.Add(new RotateDef(180, 1, f, Ease.Linear, true));
                pauses.Add(0.2f);
            }
            return rotateSequence(myTarget, rotates, pauses, LoopType.Yoyo);
        }

        if (level == 9176)
        {
            // The durations 4.2, 4.65, 5.1, 5.55, 6.0, 6.45 and 6.9 seconds give seven half turns,
            // each followed by a 0.3 second pause.
            for (float f = 4.2f; f <= 7.3f; f = f + 0.45f)
            {
                rotates.Add(new RotateDef(180, 1, f, Ease.Linear, true));
                pauses.Add(0.3f);
            }
            return rotateSequence(myTarget, rotates, pauses, LoopType.Yoyo);
        }

        if (level == 9072)
        {
            // Short 155 degree steps whose durations grow by 0.1 seconds from 0.4 up to about 0.8,
            // so the motion slows as it goes.
            for (float f = 0.4f; f <= 0.8f; f = f + 0.1f)
            {
                rotates.Add(new RotateDef(155, 1, f, Ease.Linear, true));
            }
            return rotateSequence(myTarget, rotates, pauses, LoopType.Yoyo);
        }



        if (level == 9085)
        {
            return constanceTrack(myTarget, 95, 1, Ease.Linear);
        }

        if (level == 9145 || level == 9030)
        {
            return constanceTrack(myTarget, 65, 1, Ease.Linear);
        }

        // Fallback for every level that no branch above matched: minus 30 degrees per second, or
        // plus 30 when the level is in otherDirectionTargetLevels.
        int otherSide = -1;
        if (otherDirectionTargetLevels.Contains(level))
        {
            otherSide = 1;
        }

        return constanceTrack(myTarget, 30, otherSide, Ease.Linear);

    }

    /// <summary>
    /// Builds one relative rotation of direction times angle over rotTime seconds and loops it
    /// endlessly with Incremental, so each loop adds another step. For example, 90, 1 and 1 second
    /// gives plus 90 degrees every second.
    /// </summary>
    static private Sequence constanceTrack(Transform myTarget, float rotateAngle, int rotateDirection, Ease easeType = Ease.Linear, float rotTime = 1)
    {
        Sequence mySequenceTarget = DOTween.Sequence();
        // FastBeyond360 keeps angles of 360 or more as full turns instead of taking the shortest
        // path to the end angle.
        Tween leftRightLeftRotate = myTarget.DORotate(new Vector3(0, 0, (rotateDirection) * rotateAngle), rotTime, RotateMode.FastBeyond360);
        leftRightLeftRotate.SetEase(easeType);
        // Relative makes the angle a step from the current rotation rather than an absolute Z
        // value; without it every loop would aim at the same angle.
        leftRightLeftRotate.SetRelative(true);
        mySequenceTarget.Append(leftRightLeftRotate);
        mySequenceTarget.SetLoops(-1, LoopType.Incremental);

        return mySequenceTarget;
    }

    /// <summary>
    /// Builds one absolute rotation followed by an optional pause, with no loops and no relative
    /// mode set. A pauseTime of zero or less adds no interval.
    /// </summary>
    static private Sequence rotatePauseBackwardWithEase(Transform myTarget, float rotateAngle, int initRotateDir, float rotateTime, float pauseTime, Ease easeType)
    {
        Sequence mySequenceTarget = DOTween.Sequence();
        Tween leftRightLeftRotate = myTarget.DORotate(new Vector3(0, 0, (initRotateDir) * rotateAngle), rotateTime, RotateMode.FastBeyond360);
        leftRightLeftRotate.SetEase(easeType);
        mySequenceTarget.Append(leftRightLeftRotate);
        if (pauseTime > 0)
        {
            mySequenceTarget.AppendInterval(pauseTime);
        }

        return mySequenceTarget;
    }

    /// <summary>
    /// Chains the rotations in list order and places pauses[i] before or after rotation i according
    /// to pauseBefore. Pauses beyond the number of rotations are ignored, and a rotation without a
    /// matching pause or with a pause of zero or less gets no interval. The whole chain then loops
    /// forever with the given loop type.
    /// </summary>
    static private Sequence rotateSequence(Transform myTarget, List<RotateDef> rotates, List<float> pauses, LoopType loopType = LoopType.Yoyo, bool pauseBefore = false)
    {
        Sequence mySequenceTarget = DOTween.Sequence();
        for (int i = 0; i < rotates.Count; i++)
        {
            // Pause-first placement makes each cycle open with a wait, for example 2 seconds
            // before each quarter turn when the level is 9080.
            if (pauseBefore && i < pauses.Count)
            {
                float pauseTime = pauses[i];
                if (pauseTime > 0)
                {
                    mySequenceTarget.AppendInterval(pauseTime);
                }
            }

            RotateDef rotDef = rotates[i];
            Tween rotTween = createRotateTween(myTarget, rotDef.Angle, rotDef.Dir, rotDef.Time, rotDef.RotEase, rotDef.Relative);
            
            mySequenceTarget.Append(rotTween);

            // Pause-after placement is the default; exactly one of these two blocks can run for a
            // given index.
            if (!pauseBefore && i < pauses.Count)
            {
                float pauseTime = pauses[i];
                if (pauseTime > 0)
                {
                    mySequenceTarget.AppendInterval(pauseTime);
                }
            }

        }

        // A count of minus one loops without end. Yoyo reverses the whole chain, pauses included,
        // while Restart replays it from the start.
        mySequenceTarget.SetLoops(-1, loopType);

        return mySequenceTarget;
    
    }

    /// <summary>
    /// Wraps DORotate on the Z axis with the sign taken from rotateDir. Relative defaults to false,
    /// so callers that omit it get an absolute target angle.
    /// </summary>
    static private Tween createRotateTween(Transform myTarget, float rotateAngle, int rotateDir, float rotateTime, Ease easeType, bool relative = false)
    {
        Tween leftRightLeftRotate = myTarget.DORotate(new Vector3(0, 0, (rotateDir) * rotateAngle), rotateTime, RotateMode.FastBeyond360);
        leftRightLeftRotate.SetRelative(relative);
        leftRightLeftRotate.SetEase(easeType);
        return leftRightLeftRotate;
    }

    /// <summary>
    /// One cycle of the outer sequence is an elastic absolute 360 degree turn of 9 seconds played
    /// twice, then a linear 4 second turn played twice, which is 26 seconds before Restart begins
    /// again.
    /// </summary>
    static private Sequence compoundSequenceLevel(Transform myTarget)
    {
        Sequence whole = DOTween.Sequence();

        Tween oneTarget = createRotateTween(myTarget, 360, 1, 9, Ease.InOutElastic);
        // Looping the tween itself makes it run twice inside the outer sequence before the second
        // part begins.
        oneTarget.SetLoops(2);
        whole.Append(oneTarget);

        Sequence secondPart = DOTween.Sequence();
        Tween secondTarget = createRotateTween(myTarget, 360, 1, 4, Ease.Linear);
        secondPart.Append(secondTarget);
        // The second part is a nested sequence looped twice, so it occupies two 4 second slots in
        // the outer sequence.
        secondPart.SetLoops(2);

        whole.Append(secondPart);

        whole.SetLoops(-1, LoopType.Restart);

        return whole;

    }

    /// <summary>
    /// Public builder for a 16 second cycle: a 2 second wait, an absolute minus 720 degree turn
    /// over 12 seconds with the caller's ease, and another 2 second wait, then a restart.
    /// </summary>
    static public Sequence getRotateVariantSequence(Transform myTarget, Ease easeType)
    {

        Sequence mySequenceTarget = DOTween.Sequence();
        Tween oneTargetTween = createRotateTween(myTarget, 720, -1, 12, easeType);
        mySequenceTarget.AppendInterval(2);
        mySequenceTarget.Append(oneTargetTween);
        mySequenceTarget.AppendInterval(2);
        mySequenceTarget.SetLoops(-1, LoopType.Restart);

        return mySequenceTarget;
    }

}
