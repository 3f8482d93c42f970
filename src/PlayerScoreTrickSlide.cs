using UnityEngine;

/// <summary>
/// A slide on the ground, scored when it ends by the metres slid and the half turns the board
/// spun.
/// </summary>
public class PlayerScoreTrickSlide : IPlayerScoreTrick
{
	private const int SCORE_PER_METRE = 20;
	private const int SCORE_PER_HALF_TURN = 400;
	private const float HALF_TURN_TOLERANCE = 30.0f;

	private PlayerController m_player;
	private bool m_isRunning = false;
	private int m_halfTurns = 0;
	private float m_distance = 0;
	private int m_levelScore = 0;

	public PlayerScoreTrickSlide(PlayerController pPlayer)
	{
		m_player = pPlayer;
	}

	public override void OnUpdate()
	{
		if (m_player.IsSliding)
		{
			m_isRunning = true;
			m_halfTurns = (int)((Mathf.Abs(m_player.SlideAngle) + HALF_TURN_TOLERANCE) / 180.0f);
			m_distance = m_player.SlideDistance;
		}
		else if (m_isRunning)
		{
			// The slide ended on the ground or in a jump: on a death or at the level end it is lost.
			m_isRunning = false;
			if ((m_player.State == PlayerState.Ground || m_player.State == PlayerState.TakeOff) && Score > 0)
			{
				m_levelScore += Score;
				m_player.OnTrickDone(this);
			}
		}
	}

	public override void EndLevel()
	{
		AddStyle(DatabaseDeprecated.Variable.GROUND_STYLE, m_levelScore);
		m_levelScore = 0;
	}

	public override int Score
	{
		get { return (int)(m_distance * SCORE_PER_METRE) + m_halfTurns * SCORE_PER_HALF_TURN; }
	}

	public override string Name
	{
		get { return m_halfTurns > 0 ? "Slide " + (m_halfTurns * 180) : "Slide"; }
	}

	public override string Connective
	{
		get { return " to "; }
	}
}
