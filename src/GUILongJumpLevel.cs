/*
 * Scores a long-jump level by how far the player's body lands past a zero point. While the level
 * runs, Update checks the object tagged "DeadPlayer" about every eleventh frame and ends the level
 * once none of its rigidbodies, except those tagged Freebord, is still moving. OnLevelEnd writes
 * the distance to the mission and grants XP, money and respect once. After the finish, Update
 * shows the end popup once.
 */
using System.Linq;

using UnityEngine;

public class GUILongJumpLevel : GUILevelBase
{
	[SerializeField] private GameObject m_zeroPoint;

	/// <summary>
	/// -1 means XP has not been awarded yet; the same value is passed to the end popup.
	/// </summary>
	private int m_levelXP = -1;
	private bool m_isLevelEndDialogsShown;

	private GameObject m_deadPlayer;
	private int m_frameCounter;

	protected override bool isTrickLevel
	{
		get
		{
			return false;
		}
	}

	protected override void OnLevelEnd()
	{
		if (GUILevelBase.s_levelMission != null)
			GUILevelBase.s_levelMission.Score = this.getDistance();

		// Adding XP only once!
		if (m_levelXP == -1)
		{
			// Eight XP per metre, e.g. 50 m gives 400 XP.
			m_levelXP = this.getDistance() * 8;
			PlayerSkills.RewardXP(m_levelXP);
			PlayerInventory.AddMoney(UtilityRPG.XPtoMoney(m_levelXP));
			PlayerGlobalRank.Add(UtilityRPG.XPtoRespect(m_levelXP));
		}
	}

	protected override void Start()
	{
		base.Start();

		m_forceContinueAfterFinish = true;
	}

	protected override void Update()
	{
		base.Update();

		if (GUILevelBase.s_isLevelFinished)
		{
			if (!m_isLevelEndDialogsShown)
			{
				m_isLevelEndDialogsShown = true;
				// Show Dialog just once!
				int distanceM = this.getDistance();
				// Checked from the highest threshold down, so 70 m or more is AWESOME and under 40
				// m gets no label.
				string descr = distanceM >= 70 ? " - AWESOME!" :
					(distanceM >= 55 ? " - Nice job!" :
					(distanceM >= 40 ? " - Well done" : string.Empty));
				this.ShowLevelEndPopup(m_levelXP,
					distanceM + "m (" + (distanceM / (12.0f*0.0254f)).ToString("0.0") + "ft)" + descr,
					string.Empty, distanceM);
			}
		}
		else
		{
			// The counter is reset here and incremented at the end of every Update, so the check
			// runs about every eleventh frame.
			if (m_frameCounter > 10)
			{
				m_frameCounter = 0;
				if (m_deadPlayer == null)
				{
					// Slow ...
					m_deadPlayer = GameObject.FindGameObjectWithTag("DeadPlayer");
				} 
				if (m_deadPlayer != null)
				{
					bool isMoving = false;
					Rigidbody[] rigidBodies = m_deadPlayer.GetComponentsInChildren<Rigidbody>();
					foreach (Rigidbody body in rigidBodies)
					{
						// go over all rigid bodies in the player
						// and find first body that has velocity larger than 0.5
						// Exceptions: the Freebord
						if (body.velocity.sqrMagnitude > 0.5f && body.tag != "Freebord")
						{
							isMoving = true;
							break;
						}
					}
					if (!isMoving)
						GUILevelBase.EndLevel();
				}

			}
		}
		m_frameCounter++;
	}

	private int getDistance()
	{
		// Returns 0 until the dead player has been found.
		if (m_deadPlayer != null && m_zeroPoint != null)
		{
			Transform hipsBone = PlayerAnimationHelper.GetHipsBone(m_deadPlayer);
			Vector3 hipsPos = hipsBone.position;
			Vector3 zeroPos = m_zeroPoint.transform.position;
			// Zeroing x keeps only the y and z offset.
			hipsPos.x = 0;
			zeroPos.x = 0;
			// The sign of the z difference makes a landing behind the zero point negative, which
			// Max clamps to 0.
			return (int)Mathf.Max(0, (hipsPos - zeroPos).magnitude * Mathf.Sign(hipsPos.z - zeroPos.z));
		}
		return 0;
	}
}
