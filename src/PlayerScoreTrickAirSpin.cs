using UnityEngine;

/// <summary>
/// Spins in the air, scored on landing by the half turns (180, 360, ...); a grab during the flight
/// doubles the score and prefixes the name.
/// </summary>
public class PlayerScoreTrickAirSpin : IPlayerScoreTrick
{
	private const int SCORE_PER_HALF_TURN = 500;
	/// <summary>
	/// A landing this many degrees short of a half turn still counts it.
	/// </summary>
	private const float HALF_TURN_TOLERANCE = 30.0f;

	private PlayerController m_player;
	private bool m_isRunning = false;
	private bool m_isGrabbed = false;
	private int m_halfTurns = 0;
	private int m_levelScore = 0;

	public PlayerScoreTrickAirSpin(PlayerController pPlayer)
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
				m_isGrabbed = false;
			}
			m_isGrabbed |= m_player.GrabState != PlayerGrabState.NO_GRAB;
			m_halfTurns = (int)((Mathf.Abs(m_player.AirSpinAngle) + HALF_TURN_TOLERANCE) / 180.0f);
		}
		else if (m_isRunning)
		{
			// Landed (a death ends the flight without a trick).
			m_isRunning = false;
			if (m_player.State == PlayerState.Ground && Score > 0)
			{
				m_levelScore += Score;
				m_player.OnTrickDone(this);
			}
		}
	}

	public override void EndLevel()
	{
		AddStyle(DatabaseDeprecated.Variable.AIR_STYLE, m_levelScore);
		m_levelScore = 0;
	}

	public override int Score
	{
		get { return m_halfTurns * SCORE_PER_HALF_TURN * (m_isGrabbed ? 2 : 1); }
	}

	public override string Name
	{
		get { return (m_isGrabbed ? GRAB_PREFIX : string.Empty) + (m_halfTurns * 180); }
	}

	public override string Connective
	{
		get { return " + "; }
	}
}
