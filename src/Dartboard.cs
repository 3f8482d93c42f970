using UnityEngine;

/// <summary>
/// The dartboard of the darts level; the rider is the dart. The rider's first hit scores as on a
/// dartboard: the number of the sector hit, doubled or tripled in the outer and middle rings, 25
/// and 50 for the bull. The board is a regulation one in its local space (its face is the local
/// x-y plane, 20 at the top of local y), scaled up in the level.
/// </summary>
public class Dartboard : MonoBehaviour
{
    #region Const
    // Radii of the regulation board in metres.
    private const float INNER_BULL_RADIUS = 0.00635f;
    private const float OUTER_BULL_RADIUS = 0.0159f;
    private const float TRIPLE_INNER_RADIUS = 0.099f;
    private const float TRIPLE_OUTER_RADIUS = 0.107f;
    private const float DOUBLE_INNER_RADIUS = 0.162f;
    private const float DOUBLE_OUTER_RADIUS = 0.170f;

    /// <summary>
    /// The sectors' numbers clockwise from the top, as the rider sees the board; each sector is
    /// 18 degrees wide.
    /// </summary>
    private static readonly int[] SECTORS = { 20, 1, 18, 4, 13, 6, 10, 15, 2, 17, 3, 19, 7, 16, 8, 11, 14, 9, 12, 5 };
    private const float SECTOR_ANGLE = 18.0f;
    #endregion

    /// <summary>
    /// What the rider's hit scored, and the field it hit.
    /// </summary>
    public class Result
    {
        public int Score;
        private string m_field;

        public Result(int pScore, string pField)
        {
            Score = pScore;
            m_field = pField;
        }

        /// <summary>
        /// The field hit, shown after the score on the level-end popup, e.g. " - Triple 20".
        /// </summary>
        public override string ToString()
        {
            return " - " + m_field;
        }
    }

    #region Variables
    private GameObject m_player;
    private Result m_playerResult;
    #endregion

    #region Properties
    /// <summary>
    /// Null until the rider hits the board.
    /// </summary>
    public Result PlayerResult
    {
        get { return m_playerResult; }
    }
    #endregion

    #region Unity Methods
    void Start()
    {
        m_player = GameObject.FindWithTag("Player");
    }

    void OnCollisionEnter(Collision pCollision)
    {
        if (m_playerResult == null && m_player != null && pCollision.transform.root.gameObject == m_player)
        {
            m_playerResult = getResult(transform.InverseTransformPoint(pCollision.contacts[0].point));
        }
    }
    #endregion

    #region Private Methods
    private static Result getResult(Vector3 pLocalPoint)
    {
        float radius = new Vector2(pLocalPoint.x, pLocalPoint.y).magnitude;
        if (radius <= INNER_BULL_RADIUS)
        {
            return new Result(50, "BULLSEYE!");
        }
        if (radius <= OUTER_BULL_RADIUS)
        {
            return new Result(25, "Bull");
        }
        if (radius > DOUBLE_OUTER_RADIUS)
        {
            return new Result(0, "Miss");
        }

        // Clockwise from the top; the top sector is centred on it.
        float angle = Mathf.Atan2(pLocalPoint.x, pLocalPoint.y) * Mathf.Rad2Deg;
        int sector = SECTORS[(int)(Mathf.Repeat(angle + SECTOR_ANGLE * 0.5f, 360) / SECTOR_ANGLE) % SECTORS.Length];
        if (radius >= DOUBLE_INNER_RADIUS)
        {
            return new Result(sector * 2, "Double " + sector);
        }
        if (radius >= TRIPLE_INNER_RADIUS && radius <= TRIPLE_OUTER_RADIUS)
        {
            return new Result(sector * 3, "Triple " + sector);
        }
        return new Result(sector, "Single " + sector);
    }
    #endregion
}
