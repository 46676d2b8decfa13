/*
 * Builds endlessly looping DOTween sequences that slide a target Transform along one axis,
 * choosing the pattern from a level number. getSequenceForLevel is the entry point: it offsets the
 * level by 9000 and returns null for levels listed as stopped on every axis or on the requested
 * axis. Otherwise it either fills a list of MoveDef targets with paired pauses for moveSequence,
 * or asks fullRangeHorizontalMove/fullRangeVerticalMove for a closed path through the given
 * position and two edges. Callers ask once per axis through forHoriz, so one level can move on X
 * and Y with different timings. The static level lists and constants are shared by every call and
 * are not changed here; isRandomPositionLevel reads its own list with the raw level number.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// Holds only static members, so there is no per-instance state: each call builds and returns a
/// fresh Sequence, and the caller owns it, playing or killing it as needed.
/// </summary>
public class SightMoveTrack
{
	/// <summary>
	/// Default edges of the aim area in world units, used both as full-range path edges and as
	/// absolute MoveDef targets. A full sweep between them covers 7.4 units.
	/// </summary>
	private const float MIN_AIM_POS 	= -3.7f;
	private const float MAX_AIM_POS 	= 3.7f;

	/// <summary>
	/// Default time, in seconds, for one whole full-range cycle on each axis. In the fallback
	/// branch, levels in inverseSightsLevels swap these two values between the axes.
	/// </summary>
	private const float DEFAULT_HORIZ_TIME = 6.3f;
	private const float DEFAULT_VERT_TIME  = 4.3f;

	// sights on level, that stopped every frame
	static List<int> stopSightsLevels = new List<int>{9011, 9042, 9024, 9045, 9072, 9113, 9037, 9077, 
		9085, 9134, 9120, 9123, 9053, 9088, 9155, 9185, 9177, 9082, 9161, 9131, 9111, 9169};
	//sights on levels, that stopped every frame for only horiz move
	static List<int> stopHorizSightLevels = new List<int>{9102, 9163, 9195, 9199, 9196, 9145,
		9110, 9158};
	//sights on levels, that stopped every frame for only Vert move
	static List<int> stopVertSightLevels = new List<int>{9065, 9109, 9057, 9079, 9116, 9174, 9181, 
		9160, 9188, 9129, 9172, 9189, 9192, 9142, 9126, 9140, 9209};

	// sights on level, that have inverse horiz/vert 
	static List<int> inverseSightsLevels = new List<int>{9013, 9019, 9041, 9049, 9054, 9051, 
		9066, 9093, 9077, 9119, 9135, 9125, 9154};

	// not random pos levels
	static List<int> notRandomPosLevels = new List<int>{16, 44, 52, 80, 95, 98, 107, 121, 143, 145, 
		149, 151, 157, 167, 168, 190, 209};

	public static Sequence getSequenceForLevel(Transform myTarget, int level, float actPos, bool forHoriz)
	{
		// Every level comparison below, including the lists, uses the offset value, so level 11 is
		// looked up as 9011. isRandomPositionLevel does not apply this offset.
		level += 9000;

		// The stop lists are checked before any per-level branch, so they win. For example 9077 is
		// also in inverseSightsLevels but never reaches the fallback. A null return means the
		// caller gets no tween for this axis.
		if (stopSightsLevels.Contains (level))
			return null;

		// A level in this list reaches its branch below only when forHoriz is false. So hand-built
		// branches for 9102, 9158, 9195, 9199, 9196 and 9145 drive the Y axis only, and the 9163
		// branch only ever runs as a vertical request.
		if (stopHorizSightLevels.Contains (level) && forHoriz)
			return null;

		// Likewise, levels in this list reach their branch below only for the horizontal axis.
		// Branches for 9065, 9109, 9057, 9079, 9116, 9174, 9160, 9172, 9188, 9129, 9192, 9142,
		// 9140, 9181 and 9209 therefore run with forHoriz true.
		if (stopVertSightLevels.Contains (level) && !forHoriz)
			return null;

		// moves and pauses are paired by index: pauses[i] is waited after moves[i]. Fewer pauses
		// than moves is allowed, and the missing ones are treated as no wait.
		List<MoveDef> moves = new List<MoveDef>();
		List<float> pauses = new List<float>();

		// Reached only for the vertical axis because of the stop check above. One loop: move Y to
		// 1 in 0.5 s, wait 3.1 s, move to -3 in 0.5 s, wait 2.7 s, which is 6.8 s in all before it
		// restarts.
		if (level == 9158) 
		{
			moves.Add(new MoveDef (1f, 0.5f, Ease.Linear));
			pauses.Add(3.1f);
			moves.Add(new MoveDef (-3f, 0.5f, Ease.Linear));
			pauses.Add(2.7f);

			return moveSequence(myTarget, forHoriz, moves, pauses);
		}
		else if (level == 9102) 
		{
			moves.Add(new MoveDef (0.5f, 0.7f, Ease.Linear));
			pauses.Add(0.2f);
			moves.Add(new MoveDef (-2.8f, 0.7f, Ease.Linear));
			pauses.Add(0.4f);

			return moveSequence(myTarget, forHoriz, moves, pauses);
		}
		else if (level == 9163) 
		{
			// The second range argument is the first edge visited, so the path goes from actPos up
			// to -3 first, then to 3, then back to its start.
			return fullRangeVerticalMove(myTarget, actPos, 2.9f, Ease.Linear, 3f, -3f);
		}
		else if (level == 9170)
		{
			if (forHoriz) 
			{
				return fullRangeHorizontalMove(myTarget, actPos, 4.15f, Ease.Linear, MIN_AIM_POS, MAX_AIM_POS);
			} 
			else 
			{
				return fullRangeVerticalMove(myTarget, actPos, 3.3f, Ease.Linear, 2.5f, -2.5f);
			}
		}
		else if (level == 9171) 
		{
			if (forHoriz) 
			{
				return fullRangeHorizontalMove(myTarget, actPos, 11.15f, Ease.Linear, 3f, -3f);
			} 
			else 
			{
				return fullRangeVerticalMove(myTarget, actPos, 3.3f, Ease.Linear, 3.2f, -3.2f);
			}
		}
		else if (level == 9172) 
		{
			moves.Add(new MoveDef (-2.5f, 0.7f, Ease.Linear));
			pauses.Add(0.2f);
			moves.Add(new MoveDef (-1.2f, 0.7f, Ease.Linear));
			pauses.Add(0.4f);

			return moveSequence(myTarget, forHoriz, moves, pauses);
		}
		else if (level == 9174) 
		{
			moves.Add(new MoveDef (2.5f, 0.7f, Ease.Linear));
			// No pauses are added, so the two moves run back to back: a 1.4 s loop between X = 2.5
			// and X = 0.
			moves.Add(new MoveDef (0f, 0.7f, Ease.Linear));

			return moveSequence(myTarget, forHoriz, moves, pauses);
		}
		else if (level == 9160) 
		{
			moves.Add(new MoveDef (-2f, 0.7f, Ease.Linear));
			moves.Add(new MoveDef (0f, 0.7f, Ease.Linear));

			return moveSequence(myTarget, forHoriz, moves, pauses);
		}
		else if (level == 9199)
		{
			moves.Add(new MoveDef (3.5f, 1.2f, Ease.Linear));
			moves.Add(new MoveDef (0f, 1f, Ease.Linear));

			return moveSequence(myTarget, forHoriz, moves, pauses);
		}
		else if (level == 9196)
		{
			moves.Add(new MoveDef (MIN_AIM_POS, 0.7f, Ease.Linear));
			moves.Add(new MoveDef (0f, 0.7f, Ease.Linear));

			return moveSequence(myTarget, forHoriz, moves, pauses);
		}
		else if (level == 9065) 
		{
			moves.Add(new MoveDef (1.7f, 0.5f, Ease.Linear));
			pauses.Add(1.5f);
			moves.Add(new MoveDef (-1.7f, 0.5f, Ease.Linear));
			pauses.Add(1.5f);

			return moveSequence(myTarget, forHoriz, moves, pauses);
		}
		else if (level == 9109) 
		{
			moves.Add(new MoveDef (4f, 1f, Ease.Linear));
			moves.Add(new MoveDef (1.5f, 1f, Ease.Linear));

			return moveSequence(myTarget, forHoriz, moves, pauses);
		}
		else if (level == 9090)
		{
			if (forHoriz) 
			{
				moves.Add(new MoveDef (MIN_AIM_POS, 1.5f, Ease.Linear));
				moves.Add(new MoveDef (MAX_AIM_POS, 1.5f, Ease.Linear));

				return moveSequence(myTarget, forHoriz, moves, pauses);
			} 
			else 
			{
				moves.Add(new MoveDef (-2.7f, 1.5f, Ease.Linear));
				moves.Add(new MoveDef (2.7f, 1.5f, Ease.Linear));
				return moveSequence(myTarget, forHoriz, moves, pauses);
			}
		}
		else if (level == 9057) 
		{
			moves.Add(new MoveDef (2.7f, 1.3f, Ease.Linear));
			moves.Add(new MoveDef (0f, 0.8f, Ease.Linear));

			return moveSequence(myTarget, forHoriz, moves, pauses);
		}
		else if (level == 9079) 
		{
			moves.Add(new MoveDef (2f, 0.7f, Ease.Linear));
			pauses.Add(1.3f);
			moves.Add(new MoveDef (3.3f, 0.7f, Ease.Linear));
			pauses.Add(1.3f);
			// This third leg uses OutCubic, so it slows into X = 1 while the first two legs move
			// at constant speed. Total loop length: 0.7+1.3+0.7+1.3+0.9+1.3 = 6.2 s.
			moves.Add(new MoveDef (1f, 0.9f, Ease.OutCubic));
			pauses.Add(1.3f);
			return moveSequence(myTarget, forHoriz, moves, pauses);
		}
		else if (level == 9061) {
			if (forHoriz) 
			{
				moves.Add(new MoveDef (-2.5f, 1.5f, Ease.Linear));
				moves.Add(new MoveDef (2.5f, 1.5f, Ease.Linear));

				return moveSequence(myTarget, forHoriz, moves, pauses);
			} 
			else 
			{
				moves.Add(new MoveDef (2.5f, 1.5f, Ease.Linear));
				moves.Add(new MoveDef (-2.5f, 1.5f, Ease.Linear));
				return moveSequence(myTarget, forHoriz, moves, pauses);
			}
		}
		else if (level == 9060)
		{
			if (forHoriz) 
			{
				moves.Add(new MoveDef (0.6f, 0.5f, Ease.Linear));
				// Only the horizontal case returns here. A vertical request for this level leaves
				// the chain and gets the null at the end of the method, as do the other branches
				// below that handle only one axis.
				pauses.Add(2.3f);
				moves.Add(new MoveDef (1.6f, 0.5f, Ease.Linear));
				pauses.Add(2.6f);

				return moveSequence(myTarget, forHoriz, moves, pauses);
			} 
		}
		else if (level == 9068)
		{
			if (forHoriz) 
			{
				moves.Add(new MoveDef (3.5f, 0.5f, Ease.Linear));
				pauses.Add(2.2f);
				moves.Add(new MoveDef (-3.5f, 0.5f, Ease.Linear));
				pauses.Add(1.2f);
				moves.Add(new MoveDef (3.5f, 0.5f, Ease.Linear));
				pauses.Add(1.2f);
				moves.Add(new MoveDef (-3.5f, 0.5f, Ease.Linear));
				pauses.Add(2.2f);

				return moveSequence(myTarget, forHoriz, moves, pauses);
			} 
		}
		else if (level == 9095)
		{
			// Empty block: a horizontal request for this level also falls through to the final
			// null.
			if (forHoriz) 
			{
			} 
			else 
			{
				moves.Add(new MoveDef (-2.5f, 0.5f, Ease.Linear));
				pauses.Add(1.9f);
				moves.Add(new MoveDef (2.5f, 0.5f, Ease.Linear));
				pauses.Add(1.3f);

				return moveSequence(myTarget, forHoriz, moves, pauses);
			}
		}
		else if (level == 9108)
		{
			if (forHoriz) 
			{
				moves.Add(new MoveDef (-3f, 1.7f, Ease.Linear));
				moves.Add(new MoveDef (0f, 1.3f, Ease.Linear));

				return moveSequence(myTarget, forHoriz, moves, pauses);
			}
			else 
			{
				return fullRangeVerticalMove(myTarget, actPos, 3.3f, Ease.Linear, 2f, -2f);
			}
		}

///////////////////////////////////////////////////////////////////////////////
/////////////////Part of levels, that use Full range moves/////////////////////
///////////////////////////////////////////////////////////////////////////////

		else if (level == 9181) 
		{
			// Without braces, the vertical case skips this return and ends at the final null.
			if (forHoriz)
				return fullRangeHorizontalMove(myTarget, actPos, 1.15f, Ease.Linear, 1.45f, -1.45f);
		}
		else if (level == 9101)
		{
			if (forHoriz) 
			{
				return fullRangeHorizontalMove(myTarget, actPos, 1.45f, Ease.Linear, 1.5f, -1.5f);
			}
			else
				return fullRangeVerticalMove(myTarget, actPos, 1.85f, Ease.Linear, 1.5f, -1.5f);
		}
		else if (level == 9152)
		{
			if (forHoriz) 
			{
				return fullRangeHorizontalMove(myTarget, actPos, 2.9f, Ease.Linear, 3.2f, -3.2f);
			} 
			else 
			{
				return fullRangeVerticalMove(myTarget, actPos, 3.7f, Ease.Linear, 3.2f, -3.2f);
			}
		}
		else if (level == 9129)
		{
			if (forHoriz) 
			{
				return fullRangeHorizontalMove(myTarget, actPos, 4.1f, Ease.Linear, 3f, -3f);
			} 
		}
		else if (level == 9192)
		{
			if (forHoriz) 
			{
				return fullRangeHorizontalMove(myTarget, actPos, 3.5f, Ease.Linear, 3f, -3f);
			} 
		}
		else if (level == 9198)
		{
			if (forHoriz) 
			{
				return fullRangeHorizontalMove(myTarget, actPos, 2.9f, Ease.Linear, 2.5f, -2.5f);
			} 
			else 
			{
				return fullRangeVerticalMove(myTarget, actPos, 2.3f, Ease.Linear, 1f, -1f);
			}
		}
		else if (level == 9204)
		{
			if (forHoriz) 
			{
				// Right edge is passed as MIN_AIM_POS and left edge as MAX_AIM_POS, so the sweep
				// visits -3.7 first and then 3.7. The same arguments follow for 9206.
				return fullRangeHorizontalMove(myTarget, actPos, 3.25f, Ease.Linear, MAX_AIM_POS, MIN_AIM_POS);
			} 
			else 
			{
				return fullRangeVerticalMove(myTarget, actPos, 5.35f, Ease.Linear, 2.5f, -2.5f);
			}
		}
		else if (level == 9206)
		{
			if (forHoriz) 
			{
				return fullRangeHorizontalMove(myTarget, actPos, 3.9f, Ease.Linear, MAX_AIM_POS, MIN_AIM_POS);
			} 
			else 
			{
				return fullRangeVerticalMove(myTarget, actPos, 4.35f, Ease.Linear, 2.5f, -2.5f);
			}
		}
		else if (level == 9142)
		{
			// Called for any axis, but because 9142 is in stopVertSightLevels only horizontal
			// requests arrive, so this is always an X sweep. The same holds for 9209 below.
			return fullRangeHorizontalMove(myTarget, actPos, 2.9f, Ease.Linear, 2.5f, -2.5f);
		}
		else if (level == 9209)
		{
			// Left edge 2.8 and right edge 0, so the path runs actPos, then 0, then 2.8, then
			// back: the sweep stays on the positive side.
			return fullRangeHorizontalMove(myTarget, actPos, 2.1f, Ease.Linear, 2.8f, 0f);
		}
		else if (level == 9112)
		{
			if (forHoriz) 
			{
				moves.Add(new MoveDef (-3f, 1.5f, Ease.Linear));
				moves.Add(new MoveDef (-1f, 1.5f, Ease.Linear));

				return moveSequence(myTarget, forHoriz, moves, pauses);
			} 
			else 
			{
				return fullRangeVerticalMove(myTarget, actPos, 4.5f, Ease.Linear, 2f, -2f);
			}
		}
		else if (level == 9147)
		{
			if (forHoriz) 
			{
				return fullRangeHorizontalMove(myTarget, actPos, 4.5f, Ease.Linear, MIN_AIM_POS, MAX_AIM_POS);
			} 
			else 
			{
				return fullRangeVerticalMove(myTarget, actPos, 3.5f, Ease.Linear, 3.2f, -2.3f);
			}
		}
		else if (level == 9074)
		{
			if (forHoriz) 
			{
				// InOutBounce on a 3.5 s leg makes the target oscillate near both ends of the move
				// to -2.5. The return to 2.5 is linear.
				moves.Add(new MoveDef (-2.5f, 3.5f, Ease.InOutBounce));
				moves.Add(new MoveDef (2.5f, 2f, Ease.Linear));

				return moveSequence(myTarget, forHoriz, moves, pauses);
			} 
		}
		else if (level == 9157)
		{
			if (forHoriz) 
			{
				// Horizontal requests for this level get no tween, the same result a stop list
				// would give.
				return null;
			} 
			else 
			{
				return fullRangeVerticalMove(myTarget, actPos, 2.2f, Ease.Linear, MIN_AIM_POS, MAX_AIM_POS);
			}
		}
		else if (level == 9188)
		{
			moves.Add(new MoveDef (MAX_AIM_POS, 2f, Ease.OutBounce));
			moves.Add(new MoveDef (MIN_AIM_POS, 1.2f, Ease.Linear));

			return moveSequence(myTarget, forHoriz, moves, pauses);
		}
		else if (level == 9106)
		{
			if (forHoriz) 
			{
				moves.Add(new MoveDef (3.5f, 0.9f, Ease.Linear));
				moves.Add(new MoveDef (1.5f, 0.8f, Ease.Linear));

				return moveSequence(myTarget, forHoriz, moves, pauses);
			} 
		}

		else if (level == 9148) 
		{
			if (forHoriz) {
				moves.Add (new MoveDef (2.5f, 0.5f, Ease.Linear));
				pauses.Add (0.5f);
				moves.Add (new MoveDef (3.3f, 0.5f, Ease.Linear));
				pauses.Add (0.5f);
				moves.Add (new MoveDef (2.5f, 0.5f, Ease.Linear));
				pauses.Add (0.5f);
				moves.Add (new MoveDef (1.7f, 0.5f, Ease.Linear));
				pauses.Add (0.5f);

				return moveSequence (myTarget, forHoriz, moves, pauses);
			} 
		}
		else if (level == 9145) 
		{
			moves.Add (new MoveDef (0.5f, 1f, Ease.Linear));
			moves.Add (new MoveDef (3.5f, 1f, Ease.Linear));

			return moveSequence (myTarget, forHoriz, moves, pauses);
		}
		else if (level == 9180) 
		{
			if (forHoriz) 
			{
				return fullRangeHorizontalMove(myTarget, actPos, 3.5f, Ease.Linear, MIN_AIM_POS, MAX_AIM_POS);
			} 
			else 
			{
				// Up edge MIN_AIM_POS and down edge 2.3, so the path goes to -3.7 first and the
				// range is asymmetric.
				return fullRangeVerticalMove(myTarget, actPos, 3f, Ease.Linear, 2.3f, MIN_AIM_POS);
			}
		}
		else if (level == 9096) 
		{
			if (forHoriz) 
			{
				return fullRangeHorizontalMove(myTarget, actPos, 3f, Ease.Linear, -2.3f, 2.3f);
			} 
			else 
			{
				return fullRangeVerticalMove(myTarget, actPos, 3f, Ease.Linear, 2.3f, -2.3f);			
			}
		}
		else if (level == 9173)
		{
			if (forHoriz) 
			{
				return fullRangeHorizontalMove(myTarget, actPos, 3f, Ease.Linear, -3f, 3f);
			} 
			else 
			{
				return fullRangeVerticalMove(myTarget, actPos, 3f, Ease.Linear, 3f, -3f);			
			}
		}
		else if (level == 9117) 
		{
			if (forHoriz) 
			{
				return fullRangeHorizontalMove(myTarget, actPos, 2.2f, Ease.Linear, -2.5f, 2.5f);
			} 
			else 
			{
				return fullRangeVerticalMove(myTarget, actPos, 3.1f, Ease.Linear, 2.5f, -2.5f);
			}
		}
		else if (level == 9175) 
		{
			if (forHoriz) 
			{
				return fullRangeHorizontalMove(myTarget, actPos, 5.2f, Ease.Linear, -3.5f, 3.5f);
			} 
			else 
			{
				return fullRangeVerticalMove(myTarget, actPos, DEFAULT_HORIZ_TIME, Ease.Linear, 3.5f, -3.5f);
			}
		}
		else if (level == 9168) 
		{
			// Delegates to sequenceLevel152 for both axes. actPos is not passed, so this pattern
			// does not start from the current aim position.
			return sequenceLevel152(myTarget, forHoriz);
		}
		else if (level == 9149)
		{
			if (forHoriz) 
			{
				moves.Add(new MoveDef (2.5f, 1.5f, Ease.Linear));
				moves.Add(new MoveDef (-2.5f, 1.5f, Ease.Linear));
			}
			else 
			{
				moves.Add(new MoveDef (-2.5f, 1.5f, Ease.Linear));
				moves.Add(new MoveDef (2.5f, 1.5f, Ease.Linear));
			}
			return moveSequence(myTarget, forHoriz, moves, pauses);
		}
		else if (level == 9070)
		{
			moves.Add(new MoveDef (MIN_AIM_POS, 1.5f, Ease.Linear));
			moves.Add(new MoveDef (MAX_AIM_POS, 1.5f, Ease.Linear));
			return moveSequence(myTarget, forHoriz, moves, pauses);
		}
		else if (level == 9137) {
			moves.Add(new MoveDef (MIN_AIM_POS, 3.1f, Ease.Linear));
			moves.Add(new MoveDef (MAX_AIM_POS, 3.1f, Ease.Linear));

			return moveSequence(myTarget, forHoriz, moves, pauses);
		}
		else if (level == 9176) 
		{
			if (forHoriz) 
			{
				moves.Add(new MoveDef (-2.8f, 2.45f, Ease.Linear));
				moves.Add(new MoveDef (2.8f, 2.15f, Ease.Linear));
			}
			else 
			{
				moves.Add(new MoveDef (2.8f, 2.45f, Ease.Linear));
				moves.Add(new MoveDef (-2.8f, 2.15f, Ease.Linear));
			}
			return moveSequence(myTarget, forHoriz, moves, pauses);
		}
		else if (level == 9162 || level == 9016)
		{
			if (forHoriz) 
			{
				moves.Add(new MoveDef (MAX_AIM_POS, 2f, Ease.Linear));
				moves.Add(new MoveDef (MIN_AIM_POS, 2f, Ease.Linear));
			}
			else 
			{
				moves.Add(new MoveDef (MIN_AIM_POS, 2f, Ease.Linear));
				moves.Add(new MoveDef (MAX_AIM_POS, 2f, Ease.Linear));
			}
			return moveSequence(myTarget, forHoriz, moves, pauses);
		}
		else if (level == 9107)
		{
			if (forHoriz) 
			{
				moves.Add(new MoveDef (MIN_AIM_POS, 1.5f, Ease.Linear));
				pauses.Add(1.5f);
				moves.Add(new MoveDef (MAX_AIM_POS, 1.5f, Ease.Linear));
				return moveSequence(myTarget, forHoriz, moves, pauses);
			} 
			else 
			{
				moves.Add(new MoveDef (MIN_AIM_POS, 1.5f, Ease.Linear));
				moves.Add(new MoveDef (MAX_AIM_POS, 1.5f, Ease.Linear));
				return moveSequence(myTarget, forHoriz, moves, pauses);
			}
		}
		else if (level == 9115)
		{
			if (forHoriz) 
			{
				moves.Add(new MoveDef (MAX_AIM_POS, 1.5f, Ease.Linear));
				moves.Add(new MoveDef (MIN_AIM_POS, 1.5f, Ease.Linear));
			}
			else 
			{
				moves.Add(new MoveDef (MIN_AIM_POS, 1.5f, Ease.Linear));
				moves.Add(new MoveDef (MAX_AIM_POS, 1.5f, Ease.Linear));
			}
			return moveSequence(myTarget, forHoriz, moves, pauses);
		}
		else if (level == 9195) 
		{
			moves.Add(new MoveDef (3.5f, 1f, Ease.Linear));
			// A zero pause keeps the index pairing with moves but adds no interval, because
			// moveSequence only appends pauses greater than zero.
			pauses.Add(0f);
			moves.Add(new MoveDef (-3.5f, 1f, Ease.Linear));
			pauses.Add(0.5f);

			return moveSequence(myTarget, forHoriz, moves, pauses);
		}
		else if (level == 9143) 
		{
			if (forHoriz) 
			{
				moves.Add(new MoveDef (-3f, 1.5f, Ease.Linear));
				pauses.Add(0f);
				moves.Add(new MoveDef (3f, 1.5f, Ease.Linear));
				pauses.Add(0.5f);
			}
			else 
			{
				moves.Add(new MoveDef (3f, 1.5f, Ease.Linear));
				pauses.Add(0f);
				moves.Add(new MoveDef (-3f, 1.5f, Ease.Linear));
				pauses.Add(0.5f);
			}
			return moveSequence(myTarget, forHoriz, moves, pauses);
		}
		else if (level == 9052 || level == 9044)
		{
			if (forHoriz) 
			{
				moves.Add(new MoveDef (2.5f, 1.5f, Ease.Linear));
				moves.Add(new MoveDef (-2.5f, 1.5f, Ease.Linear));
			}
			else 
			{
				moves.Add(new MoveDef (-2.5f, 1.5f, Ease.Linear));
				moves.Add(new MoveDef (2.5f, 1.5f, Ease.Linear));
			}
			return moveSequence(myTarget, forHoriz, moves, pauses);
		}
		else if (level == 9075)
		{
			if (forHoriz) 
			{
				moves.Add(new MoveDef (2f, 2.5f, Ease.Linear));
				moves.Add(new MoveDef (-2f, 1.5f, Ease.Linear));
			}
			else 
			{
				moves.Add(new MoveDef (3f, 1.7f, Ease.Linear));
				moves.Add(new MoveDef (-2f, 2.75f, Ease.Linear));
			}
			return moveSequence(myTarget, forHoriz, moves, pauses);
		}
		else if (level == 9116)
		{
			moves.Add(new MoveDef (2.3f, 1.5f, Ease.Linear));
			pauses.Add(1f);
			moves.Add(new MoveDef (0f, 1.5f, Ease.Linear));
			
			return moveSequence(myTarget, forHoriz, moves, pauses);
		}
		else if (level == 9128)
		{
			if (forHoriz) 
			{
				moves.Add(new MoveDef (MIN_AIM_POS, 1.3f, Ease.Linear));
				moves.Add(new MoveDef (MAX_AIM_POS, 1.5f, Ease.Linear));
			}
			else 
			{
				moves.Add(new MoveDef (MAX_AIM_POS, 1.3f, Ease.Linear));
				moves.Add(new MoveDef (MIN_AIM_POS, 1.5f, Ease.Linear));
			}
			return moveSequence(myTarget, forHoriz, moves, pauses);
		}
		else if (level == 9190)
		{
			if (forHoriz) 
			{
				moves.Add(new MoveDef (MAX_AIM_POS, 1.3f, Ease.Linear));
				pauses.Add(0);
				moves.Add(new MoveDef (MIN_AIM_POS, 1.5f, Ease.Linear));
				pauses.Add(0.5f);
			}
			else 
			{
				moves.Add(new MoveDef (MIN_AIM_POS, 1.3f, Ease.Linear));
				pauses.Add(0);
				moves.Add(new MoveDef (MAX_AIM_POS, 1.5f, Ease.Linear));
				pauses.Add(0.5f);
			}
			return moveSequence(myTarget, forHoriz, moves, pauses);
		}
		else if (level == 9080)
		{
			if (forHoriz) 
			{
				moves.Add(new MoveDef (-3f, 2.5f, Ease.Linear));
				moves.Add(new MoveDef (3f, 1.5f, Ease.Linear));
			}
			else 
			{
				moves.Add(new MoveDef (-3f, 2.5f, Ease.Linear));
				moves.Add(new MoveDef (3f, 1.5f, Ease.Linear));
			}
			return moveSequence(myTarget, forHoriz, moves, pauses);
		}
		else if (level == 9186)
		{
			if (forHoriz) 
			{
				moves.Add(new MoveDef (-2.5f, 2.2f, Ease.Linear));
				moves.Add(new MoveDef (2.5f, 1.5f, Ease.Linear));
			}
			else 
			{
				moves.Add(new MoveDef (-2.5f, 2.2f, Ease.Linear));
				moves.Add(new MoveDef (2.5f, 1.5f, Ease.Linear));
			}
			return moveSequence(myTarget, forHoriz, moves, pauses);
		}
		else if (level == 9167)
		{
			if (forHoriz) 
			{
				moves.Add(new MoveDef (MAX_AIM_POS, 1f, Ease.Linear));
				pauses.Add(0f);
				moves.Add(new MoveDef (MIN_AIM_POS, 1f, Ease.Linear));
				pauses.Add(1f);

				return moveSequence(myTarget, forHoriz, moves, pauses);
			} 
		}
		else if (level == 9136)
		{
			if (forHoriz) 
			{
				moves.Add(new MoveDef (1.5f, 1f, Ease.Linear));
				pauses.Add(2.2f);
				moves.Add(new MoveDef (-1.5f, 1f, Ease.Linear));
				pauses.Add(1.3f);

				return moveSequence(myTarget, forHoriz, moves, pauses);
			} 
			else 
			{
				moves.Add(new MoveDef (1.5f, 1f, Ease.Linear));
				pauses.Add(1.3f);
				moves.Add(new MoveDef (-1.5f, 1f, Ease.Linear));
				pauses.Add(2.2f);

				// PrependInterval puts a 1 s wait at the front of the sequence built with the
				// vertical pauses 1.3 and 2.2, so this axis starts its cycle later than the
				// horizontal one.
				return moveSequence(myTarget, forHoriz, moves, pauses).PrependInterval(1f);
			}
		}
		else if (level == 9121)
		{
			if (forHoriz) 
			{
				moves.Add(new MoveDef (2.5f, 1f, Ease.Linear));
				moves.Add(new MoveDef (-2.5f, 1f, Ease.Linear));

				return moveSequence(myTarget, forHoriz, moves, pauses);
			} 
			else 
			{
				moves.Add(new MoveDef (-2.5f, 1f, Ease.Linear));
				pauses.Add(2f);
				moves.Add(new MoveDef (2.5f, 1f, Ease.Linear));
				pauses.Add(1f);

				return moveSequence(myTarget, forHoriz, moves, pauses).PrependInterval(1f);
			}
		}
		else if (level == 9151) 
		{
			if (forHoriz) 
			{
				return fullRangeHorizontalMove(myTarget, actPos, 4f, Ease.Linear, MIN_AIM_POS, MAX_AIM_POS);
			} 
			else 
			{
				return fullRangeVerticalMove(myTarget, actPos, 3f, Ease.Linear, MIN_AIM_POS, MAX_AIM_POS);
			}
		}
		else if (level == 9091 || level == 9114 || level == 9159 || level == 9179) 
		{
			if (forHoriz) 
			{
				return fullRangeHorizontalMove(myTarget, actPos, 4f, Ease.Linear, -2.5f, 2.5f);
			} 
			else 
			{
				return fullRangeVerticalMove(myTarget, actPos, 3f, Ease.Linear, -2.5f, 2.5f);
			}
		}
		else if (level == 9086) 
		{
			if (forHoriz) 
			{
				return fullRangeHorizontalMove(myTarget, actPos, 3.3f, Ease.Linear, -3f, 3f);
			} 
			else 
			{
				return fullRangeVerticalMove(myTarget, actPos, 3.3f, Ease.Linear, -3f, 3f);
			}
		}
		else if (level == 9064 || level == 9156)
		{
			if (forHoriz) 
			{
				return fullRangeHorizontalMove(myTarget, actPos, 4f, Ease.Linear, -3f, 3f);
			} 
			else 
			{
				return fullRangeVerticalMove(myTarget, actPos, 3f, Ease.Linear, -3f, 3f);
			}
		}
		else if (level == 9193)
		{
			if (forHoriz) 
			{
				return fullRangeHorizontalMove(myTarget, actPos, 4.7f, Ease.Linear, -3f, 3f);
			} 
			else 
			{
				return fullRangeVerticalMove(myTarget, actPos, 3.6f, Ease.Linear, -3f, 3f);
			}
		}

		else if (level == 9166) 
		{
			if (forHoriz) 
			{
				return fullRangeHorizontalMove(myTarget, actPos, 2f, Ease.Linear, 0f, MAX_AIM_POS);
			}
			else 
			{
				return fullRangeVerticalMove(myTarget, actPos, 1.5f, Ease.Linear, 0f, MAX_AIM_POS);
			}
		}
		else if (level == 9138) 
		{
			if (forHoriz) 
			{
			} 
			else 
			{
				moves.Add(new MoveDef (-0.9f, 0.5f, Ease.Linear));
				pauses.Add(2.5f);
				moves.Add(new MoveDef (-2.1f, 0.5f, Ease.Linear));
				pauses.Add(3.5f);

				// Passes false directly instead of forHoriz. The branch is reached only when
				// forHoriz is already false, so the result is a Y move either way.
				return moveSequence(myTarget, false, moves, pauses);
			}
		}
		else if (level == 9182)
		{
			if (forHoriz) 
			{
				return fullRangeHorizontalMove(myTarget, actPos, 2f, Ease.Linear, MIN_AIM_POS, MAX_AIM_POS);
			} 
			else 
			{
				return fullRangeVerticalMove(myTarget, actPos, 11f, Ease.Linear, MIN_AIM_POS, MAX_AIM_POS);
			}
		}
		else if (level == 9200)
		{
			if (forHoriz) 
			{
				return fullRangeHorizontalMove(myTarget, actPos, 2.9f, Ease.Linear, -3f, 3f);
			} 
			else 
			{
				return fullRangeVerticalMove(myTarget, actPos, 9.7f, Ease.Linear, -3f, 3f);
			}
		}
		else if (level == 9027) 
		{
			float time = 1.5f;
			Ease ease = Ease.InOutQuad;
			if (forHoriz) 
			{
				moves.Add(new MoveDef (MAX_AIM_POS, time, ease));
				moves.Add(new MoveDef (MIN_AIM_POS, time, ease));
			}
			else 
			{
				moves.Add(new MoveDef (MIN_AIM_POS, time, ease));
				moves.Add(new MoveDef (MAX_AIM_POS, time, ease));
			}
			return moveSequence(myTarget, forHoriz, moves, pauses);
		}
		else if (level == 9035) 
		{
			if (forHoriz) 
			{
				moves.Add(new MoveDef (-3f, 1.5f, Ease.Linear));
				pauses.Add(1.5f);
				moves.Add(new MoveDef (3f, 1.5f, Ease.Linear));
				return moveSequence(myTarget, forHoriz, moves, pauses);
			} 
			else 
			{
				moves.Add(new MoveDef (3f, 1.5f, Ease.Linear));
				moves.Add(new MoveDef (-3f, 1.5f, Ease.Linear));
				return moveSequence(myTarget, forHoriz, moves, pauses).PrependInterval(1.5f);
			}
		}
		else if (level == 9140) 
		{
			if (forHoriz) 
			{
				return fullRangeHorizontalMove(myTarget, actPos, 2.5f, Ease.Linear, -1.5f, 1.5f);
			} 
		}
		else if (level == 9030) 
		{
			if (forHoriz) 
			{
				// The ease applies across the whole closed path, not to each leg. InOutQuart
				// therefore slows only at the very start and end of the 9.3 s cycle, while the
				// edges in between are passed at speed.
				return fullRangeHorizontalMove(myTarget, actPos, 9.3f, Ease.InOutQuart, MIN_AIM_POS, MAX_AIM_POS);
			} 
			else 
			{
				return fullRangeVerticalMove(myTarget, actPos, 7.1f, Ease.InOutQuart, MIN_AIM_POS, MAX_AIM_POS);
			}
		}
		else if (level == 9025) 
		{
			if (forHoriz) 
			{
				return fullRangeHorizontalMove(myTarget, actPos, 9.3f, Ease.InOutSine, MIN_AIM_POS, MAX_AIM_POS);
			} 
			else 
			{
				return fullRangeVerticalMove(myTarget, actPos, 7.1f, Ease.InOutSine, MIN_AIM_POS, MAX_AIM_POS);
			}
		}
		else if (level == 9036)
		{
			// Vertical uses the 4.3 s default per leg and horizontal uses 3.2 s. Only the return
			// leg to MIN_AIM_POS is eased with InOutSine.
			float time = DEFAULT_VERT_TIME;
			if (forHoriz) 
				time = 3.2f;

			moves.Add(new MoveDef (MAX_AIM_POS, time, Ease.Linear));
			moves.Add(new MoveDef (MIN_AIM_POS, time, Ease.InOutSine));

			return moveSequence(myTarget, forHoriz, moves, pauses);
		}
		else if (level == 9194 || level == 9043) 
		{
			if (forHoriz) 
			{
				return fullRangeHorizontalMove(myTarget, actPos, 7.1f, Ease.Linear, -2.3f, 2.3f);
			} 
			else 
			{
				return fullRangeVerticalMove(myTarget, actPos, 5.3f, Ease.Linear, -2.3f, 2.3f);
			}
		}
		else if (level == 9165)
		{
			if (forHoriz) 
			{
				moves.Add(new MoveDef (MAX_AIM_POS, 1.5f, Ease.OutSine));
				// A single move with Yoyo looping: the sequence plays forward to 3.7 and then
				// backward to where it started, so no return move is needed.
				return moveSequence(myTarget, forHoriz, moves, pauses, LoopType.Yoyo);
			} 
			else 
			{
				moves.Add(new MoveDef (-1f, 3f, Ease.OutSine));
				return moveSequence(myTarget, forHoriz, moves, pauses, LoopType.Yoyo);
			}
		}
		else 
		{
			// Fallback for every level without its own branch. For example level 5 becomes 9005,
			// which is in no list, so a horizontal request gets a 6.3 s linear sweep over ±3.7.
			Ease ease = Ease.Linear;

			if (forHoriz) 
			{
				float time = DEFAULT_HORIZ_TIME;
				// Inverse levels use the vertical default time (4.3 s) for X, and the else branch
				// gives them 6.3 s for Y.
				if (inverseSightsLevels.Contains(level))
					time = DEFAULT_VERT_TIME;
				
				float leftRangeX = MIN_AIM_POS;
				float rightRangeX = MAX_AIM_POS;

				// 9063 is narrowed to ±3 only here; its vertical range further down stays at the
				// ±3.7 defaults.
				if (level == 9049 || level == 9063 || level == 9153) 
				{
					leftRangeX = -3f;
					rightRangeX = 3f;
				}

				if (level == 9135 || level == 9034 || level == 9054) 
				{
					leftRangeX = -2.5f;
					rightRangeX = 2.5f;
				}

				return fullRangeHorizontalMove(myTarget, actPos, time, ease, leftRangeX, rightRangeX);
			} 
			else 
			{
				float time = DEFAULT_VERT_TIME;
				if (inverseSightsLevels.Contains(level))
					time = DEFAULT_HORIZ_TIME;

				float lowRangeY = MIN_AIM_POS;
				float topRangeY = MAX_AIM_POS;

				// Ranges here are passed as (low, top), so the vertical path visits topRangeY, the
				// second argument, first.
				if (level == 9049 || level == 9153) 
				{
					lowRangeY = -3f;
					topRangeY = 3f;
				}

				if (level == 9034 || level == 9054 || level == 9135) 
				{
					lowRangeY = -2.5f;
					topRangeY = 2.5f;
				}

				return fullRangeVerticalMove(myTarget, actPos, time, ease, lowRangeY, topRangeY);
			}
		}

		// Reached only by branches that handle one axis and did not return for the other one.
		return null;
	}

	/// <summary>
	/// Each MoveDef becomes an absolute DOMoveX or DOMoveY to moveDef.Move, appended in order.
	/// pauses[i] goes after its move, or before it when pauseBefore is true. The whole sequence
	/// then loops forever with loopType, which is Restart unless a caller passes Yoyo. An empty
	/// moves list gives an empty looping sequence.
	/// </summary>
	static Sequence moveSequence(Transform myTarget, bool forHoriz, List<MoveDef> moves, List<float> pauses, 
								 LoopType loopType = LoopType.Restart, bool pauseBefore = false)
	{
		Sequence mySequence = DOTween.Sequence();
		
		for (int i = 0; i < moves.Count; i++) 
		{
			MoveDef moveDef = moves[i];

			// With pauseBefore, the pause at the same index is inserted ahead of the move instead
			// of after it. No caller in this method sets it.
			if (pauseBefore && i < pauses.Count) 
			{
				float pauseTime = pauses[i];

				// Zero or negative pauses are skipped, so entries such as pauses.Add(0f) only hold
				// index alignment.
				if (pauseTime > 0) 
				{
					mySequence.AppendInterval (pauseTime);
				}
			}

			Tween moveTween;

			if (forHoriz) 
			{
				// Only the chosen axis is animated; the other coordinates keep whatever value the
				// transform has.
				moveTween = myTarget.DOMoveX (moveDef.Move, moveDef.Time);
				moveTween.SetEase (moveDef.MoveEase);
			} 
			else 
			{
				moveTween = myTarget.DOMoveY (moveDef.Move, moveDef.Time);
				moveTween.SetEase (moveDef.MoveEase);
			}

			mySequence.Append (moveTween);

			// Same index check as above: with three moves and one pause, only the first move is
			// followed by a wait.
			if (!pauseBefore && i < pauses.Count) 
			{
				float pauseTime = pauses[i];

				if (pauseTime > 0) 
				{
					mySequence.AppendInterval (pauseTime);
				}
			}
		}
		// -1 means loop forever. With Restart, each loop plays again from the values the tweens
		// recorded when they first started.
		mySequence.SetLoops(-1, loopType);

		return mySequence;
	}

	/// <summary>
	/// Wraps a single path tween in a sequence that restarts forever. Arguments left out fall back
	/// to the default constants, giving a 6.3 s linear sweep between ±3.7.
	/// </summary>
	static Sequence fullRangeHorizontalMove(Transform myTarget, float actPos, float horizTime = DEFAULT_HORIZ_TIME, 
											Ease moveType = Ease.Linear, float leftRange = MIN_AIM_POS, float rightRange = MAX_AIM_POS)
	{
		Sequence mySequenceHoriz = DOTween.Sequence();
		Tween horizTween = createHorizontalMoveTween(myTarget, actPos, horizTime, moveType, leftRange, rightRange);
		// SetLoops is called on the sequence rather than on the inner tween, so the whole closed
		// path repeats as one unit.
		mySequenceHoriz.Append(horizTween).SetLoops(-1, LoopType.Restart);

		return mySequenceHoriz;
	}

	/// <summary>
	/// Same as the horizontal version but for Y. The argument named upRange is the first edge
	/// visited, and the path then continues to downRange.
	/// </summary>
	static Sequence fullRangeVerticalMove(Transform myTarget, float actPos, float vertTime = DEFAULT_VERT_TIME, 
										  Ease moveType = Ease.Linear, float downRange = MIN_AIM_POS, float upRange = MAX_AIM_POS)
	{
		Sequence mySequenceVert = DOTween.Sequence();
		Tween vertTween = createVerticalMoveTween(myTarget, actPos, vertTime, moveType, downRange, upRange);
		mySequenceVert.Append(vertTween).SetLoops(-1, LoopType.Restart);

		return mySequenceVert;
	}

	/// <summary>
	/// Builds a three-waypoint path: actPos, then rightRange, then leftRange. With the closed-path
	/// option set, the tween heads back to its start after the last waypoint. moveTime covers the
	/// whole route, so speed depends on distance: from actPos 0 with ±3.7 edges, the route is 3.7 +
	/// 7.4 + 3.7 = 14.8 units in 6.3 s, about 2.35 units per second.
	/// </summary>
	static Tween createHorizontalMoveTween(Transform myTarget, float actPos, float moveTime, Ease easeType, 
										   float leftRange, float rightRange)
	{
		Vector3[] path = new Vector3[3];
		
		// Waypoints are full positions: this path also holds Y at 0 and Z at -0.1 while it sweeps
		// X.
		path[0] = new Vector3(actPos, 0, -0.1f);
		path[1] = new Vector3(rightRange, 0, -0.1f);
		path[2] = new Vector3(leftRange, 0, -0.1f);
		
		// PathType.Linear gives straight segments between the waypoints, and PathMode.Ignore
		// applies no orientation. The first SetOptions argument closes the path so each cycle ends
		// where it began, which lets the Restart loop continue without a jump.
		Tween horizTween = myTarget.DOPath(path, moveTime, PathType.Linear, PathMode.Ignore).SetOptions(true, AxisConstraint.None, AxisConstraint.None);
		
		// The ease is spread over the whole path duration, not applied per segment.
		horizTween.SetEase(easeType);

		return horizTween;
	}

	/// <summary>
	/// Mirror of the horizontal path on Y, holding X at 0 and Z at -0.1. It visits upRange before
	/// downRange.
	/// </summary>
	static Tween createVerticalMoveTween(Transform myTarget, float actPos, float moveTime, Ease easeType, 
										   float downRange, float upRange)
	{
		Vector3[] path = new Vector3[3];
		
		path[0] = new Vector3(0, actPos, -0.1f);
		path[1] = new Vector3(0, upRange, -0.1f);
		path[2] = new Vector3(0, downRange, -0.1f);

		Tween vertTween = myTarget.DOPath(path, moveTime, PathType.Linear, PathMode.Ignore).SetOptions(true, AxisConstraint.None, AxisConstraint.None);
		
		vertTween.SetEase(easeType);
		
		return vertTween;
	}

	/// <summary>
	/// One loop is a 1 s wait, a 5 s move of X to 2.5 with the given ease, and a 2 s wait: 8 s in
	/// all, repeated forever.
	/// </summary>
	public static Sequence getMoveVariantTween(Transform myTarget, float actPosX, float actPosY, Ease easeType)
	{
		Sequence mySequence = DOTween.Sequence();

		// The target 2.5 and the 5 s duration are fixed here. actPosX and actPosY do not take part
		// in the tween.
		Tween moveXTween = myTarget.DOMoveX (2.5f, 5f);
		moveXTween.SetEase (easeType);
		mySequence.AppendInterval (1f);
		mySequence.Append (moveXTween);
		mySequence.AppendInterval (2f);

		mySequence.SetLoops (-1, LoopType.Restart);
		return mySequence;
	}

	/// <summary>
	/// Back-and-forth between -2.5 and 2.5 on one axis, with no ease set here, so DOTween's default
	/// ease applies. One loop takes 1.8 s horizontally and 2.3 s vertically.
	/// </summary>
	public static Sequence sequenceLevel152(Transform myTarget, bool forHoriz)
	{
		Sequence mySequence = DOTween.Sequence();
		
		if (forHoriz) 
		{
			// Absolute targets: the first loop starts from wherever the transform is, and every
			// later loop restarts from that same recorded start.
			Tween firstMoveTween = myTarget.DOMoveX (-2.5f, 0.9f);
			mySequence.Append (firstMoveTween);
			Tween secondMoveTween = myTarget.DOMoveX (2.5f, 0.9f);
			mySequence.Append (secondMoveTween);
		}
		else 
		{
			Tween firstMoveTween = myTarget.DOMoveY (-2.5f, 1.15f);
			mySequence.Append (firstMoveTween);
			Tween secondMoveTween = myTarget.DOMoveY (2.5f, 1.15f);
			mySequence.Append (secondMoveTween);
		}
		
		// Restart looping replays both moves forever in the same order.
		mySequence.SetLoops (-1, LoopType.Restart);
		return mySequence;
	}

	/// <summary>
	/// Uses the level number exactly as given, without the 9000 offset, so notRandomPosLevels holds
	/// raw numbers such as 16 and 44.
	/// </summary>
	public static bool isRandomPositionLevel(int level)
	{
		// Levels not in the list, including any unknown or negative number, count as
		// random-position levels.
		if (notRandomPosLevels.Contains (level))
			return false;

		return true;
	}
}
