/*
 * Scores a jump on landing. OnUpdate sums frame times while the player is in the air, and when the
 * player leaves the air onto the ground it adds the score to the level total and reports the
 * trick. EndLevel passes that total to the jump style and clears it.
 */
using UnityEngine;

/// <summary>
/// A jump, scored on landing by its time in the air.
/// </summary>
public class PlayerScoreTrickJump : IPlayerScoreTrick
{
	/// <summary>
	/// Shorter flights score 0, so they are never reported.
	/// </summary>
	private const float MIN_AIR_TIME = 0.5f;
	private const float SCORE_PER_SECOND = 100.0f;

	private PlayerController m_player;
	private bool m_isRunning = false;
	private float m_airTime = 0;
	private int m_levelScore = 0;

	public PlayerScoreTrickJump(PlayerController pPlayer)
	{
		m_player = pPlayer;
	}

	public override void OnUpdate()
	{
		if (m_player.State == PlayerState.Air)
		{
			if (!m_isRunning)
			{
				m_isRunning = true;
				m_airTime = 0;
			}
			m_airTime += Time.deltaTime;
		}
		else if (m_isRunning)
		{
			m_isRunning = false;
			// A flight that ends in any state but Ground scores nothing.
			if (m_player.State == PlayerState.Ground && Score > 0)
			{
				m_levelScore += Score;
				m_player.OnTrickDone(this);
			}
		}
	}

	public override void EndLevel()
	{
		AddStyle(DatabaseDeprecated.Variable.JUMP_STYLE, m_levelScore);
		m_levelScore = 0;
	}

	public override int Score
	{
		// For example, 1.26 s gives 126 points and 0.4 s gives 0.
		get { return m_airTime >= MIN_AIR_TIME ? (int)(m_airTime * SCORE_PER_SECOND) : 0; }
	}

	public override string Name
	{
		get { return "Air " + m_airTime.ToString("0.0") + "s"; }
	}

	public override string Connective
	{
		get { return " + "; }
	}
}
