/*
 * Picks the guide-line patterns the player faces and decides when, how fast and what kind of unit
 * spawns, with difficulty rising as more patterns are handed out. Init sets grade 1 and fills
 * currentPatterns. After that, each GetCurrentGuideLine call may advance the grade (which rebuilds
 * the pattern set from the grade's lists), and it refills the set once it is used up.
 * UpdateRespawnManager runs a frame timer and calls RespawnUnit, which picks a random delay and
 * speed around the grade's values and shows a pooled Unit. IsEnemy chooses the unit kind from a
 * pool-based cap plus a grade-dependent roll.
 */
using UnityEngine;
using System.Collections.Generic;
public class RespawnManager : MonoBehaviour
{
    public enum PatternType
    {
        Easy = 0,
        Nomal = 1,
        Hard = 2,
        Hell = 3,
        OutOfIndex
    }
    /// <summary>
    /// Each value is the running count of guide lines handed out since Init at which this grade
    /// ends, e.g. Grade_4 = 50 means the 51st request moves the game to Grade_5; Grade_Last is the
    /// final grade.
    /// </summary>
    public enum DifficultGrade
    {
        Grade_1 = 10,       // easy
        Grade_2 = 20,       // nomal
        Grade_3 = 30,       // hard
        Grade_4 = 50,       // hell
        Grade_5 = 70,
        Grade_6 = 80,
        Grade_7 = 100,
        Grade_8 = 120,
        Grade_9 = 140,
        Grade_Last = 141
    }
    /// <summary>
    /// Set in Awake, so instance is null until this component has woken, and the last instance to
    /// wake replaces any earlier one.
    /// </summary>
    private static RespawnManager s_instance = null;
    public static RespawnManager instance
    {
        get { return s_instance; }
    }
    /// <summary>
    /// Center values for the random pattern speed and respawn delay; Init and _SetNextGrade set
    /// them, but they only take effect at the next RespawnUnit.
    /// </summary>
    private float patternMaxSpeed;
    private float maxRespawnTime;
    public float defaultRespawnTime = 1.5f;
    private float respawnTime;
    /// <summary>
    /// Seconds since the last spawn; UpdateRespawnManager compares it with respawnTime.
    /// </summary>
    private float respawnTimer;
    public float increaseSpeedValue = 0.2f;
    private bool increaseRespawnTime = false;
    private int difficultCnt = 0;
    public DifficultGrade difficultGrade { get; private set; }
    /// <summary>
    /// Counts every guide line handed out since Init and is compared against the DifficultGrade
    /// thresholds.
    /// </summary>
    public int IndexForTotalPatterns { get; private set; }
    /// <summary>
    /// Position in the current shuffled set; it is reset to 0 whenever the set is rebuilt.
    /// </summary>
    public int IndexForCurrentPatterns { get; private set; }
    public float patternSpeed { get; private set; }
    public List<GuideLine> easyPatterns = new List<GuideLine>();
    public List<GuideLine> nomalPatterns = new List<GuideLine>();
    public List<GuideLine> hardPatterns = new List<GuideLine>();
    public List<GuideLine> hellPatterns = new List<GuideLine>();

    /// <summary>
    /// Working set rebuilt from the grade lists, without duplicates and in shuffled order.
    /// </summary>
    public List<GuideLine> currentPatterns = new List<GuideLine>();

    void Awake()
    {
        s_instance = this;
    }

    public void Init()
    {
        difficultGrade = DifficultGrade.Grade_1;
        IndexForTotalPatterns = 0;
        IndexForCurrentPatterns = 0;
        patternSpeed = 1.0f;
        patternMaxSpeed = 1.0f;
        respawnTime = defaultRespawnTime;
        // Starting the timer at 0.5 of a 1.5 second delay makes the first spawn come after 1.0
        // second rather than 1.5.
        respawnTimer = defaultRespawnTime - 1.0f;
        increaseRespawnTime = false;
        difficultCnt = 0;

        maxRespawnTime = 1.3f;
        _ChangeCurrentPatterns();
    }

    public GuideLine GetCurrentGuideLine()
    {
        // The grade is checked before the end-of-set check, so a grade change rebuilds the set and
        // resets the position first.
        _CheckDifficultChange();
        _CheckCurrentPatternEnd();

        // The modulo keeps the index in range; an empty set gives a divide by zero here.
        GuideLine tempPatten = currentPatterns[IndexForCurrentPatterns % currentPatterns.Count];

        IndexForTotalPatterns += 1;
        IndexForCurrentPatterns += 1;

        return tempPatten;
    }

    /// <summary>
    /// Draws a fresh delay and speed around the grade's center values, restarts the timer and shows
    /// one pooled Unit.
    /// </summary>
    public void RespawnUnit()
    {
        if (difficultGrade != DifficultGrade.Grade_Last)
        {
            // Example: in Grade_2 the center delay is 1.2, so the next delay is 1.2 plus a random
            // offset between -0.2 and 0.2; Grade_Last widens the offset to 0.3.
            respawnTime = maxRespawnTime + LornerenUtil.Util.RandFloat(-0.2f, 0.2f);
            patternSpeed = patternMaxSpeed + LornerenUtil.Util.RandFloat(-0.2f, 0.2f);
        }
        else
        {
            respawnTime = maxRespawnTime + LornerenUtil.Util.RandFloat(-0.3f, 0.3f);
            patternSpeed = patternMaxSpeed + LornerenUtil.Util.RandFloat(-0.3f, 0.3f);
        }
        respawnTimer = 0f;
        ObjectPools.Instance.ShowObject(ObjectType.Unit); 
    }

    /// <summary>
    /// Returns true without a roll once more than three non-enemy units are active, which caps how
    /// many non-enemies can be on screen; otherwise the grade decides.
    /// </summary>
    public bool IsEnemy()
    {
        // 풀에서 활성화된 장애물의 갯수를 구한다
        if (ObjectPools.Instance.activeObjects.ContainsKey(ObjectType.Unit) && ObjectPools.Instance.activeObjects[ObjectType.Unit].ContainsKey(0))
        {
            int obstacleCnt = 0;
            for (int i = 0; i < ObjectPools.Instance.activeObjects[ObjectType.Unit][0].Count; i++)
            {
                Unit unit = ObjectPools.Instance.activeObjects[ObjectType.Unit][0][i] as Unit;
                if (!unit.isEnemy)
                {
                    obstacleCnt += 1;
                }

                // Checked inside the loop, so it returns on the fourth non-enemy found without
                // scanning the rest.
                if (obstacleCnt > 3)
                {
                    return true;
                } // end of if. 
            } // end of for i
        }

        bool isEnemy = false;
        // Grade_1 always gives an enemy; from Grade_2 to Grade_4 the threshold drops from 9 to 7,
        // so fewer rolls yield an enemy; every later grade uses threshold 8.
        switch (difficultGrade)
        {
            case DifficultGrade.Grade_1:
                isEnemy = true;
                break;

            case DifficultGrade.Grade_2:
                isEnemy = LornerenUtil.Util.Rand(1, 10) < 9;
                break;

            case DifficultGrade.Grade_3:
                isEnemy = LornerenUtil.Util.Rand(1, 10) < 8;
                break;

            case DifficultGrade.Grade_4:
                isEnemy = LornerenUtil.Util.Rand(1, 10) < 7;
                break;

            default:
                // 8:2로 벌레가 나오는게 난이도는 유지하면서 재미도는 높일 수 있는 밸런스였다.
                isEnemy = LornerenUtil.Util.Rand(1, 10) < 8;
                break;
        }

        return isEnemy;
    }

    private void _CheckDifficultChange()
    {
        // Only one grade step happens per call, and Grade_Last never changes, so the difficulty
        // stays fixed once the 141st request is reached.
        if (difficultGrade < DifficultGrade.Grade_Last)
        {
            // 현재 난이도의 패턴을 모두 사용했는가? 로 우선 체크한다.
            if (IndexForTotalPatterns >= (int)difficultGrade)
            {
                _SetNextGrade();
                _ChangeCurrentPatterns();
            }
        }
    }

    /// <summary>
    /// Sets the next grade's center speed and delay; the values are not monotonic, so some grades
    /// slow down again after faster ones.
    /// </summary>
    private void _SetNextGrade()
    {
        switch (difficultGrade)
        {
            case DifficultGrade.Grade_1:
                patternMaxSpeed = 1.0f;
                maxRespawnTime = 1.2f;
                difficultGrade = DifficultGrade.Grade_2;
                break;

            case DifficultGrade.Grade_2:
                patternMaxSpeed = 1.2f;
                maxRespawnTime = 1.0f;
                difficultGrade = DifficultGrade.Grade_3;
                break;

            case DifficultGrade.Grade_3:
                patternMaxSpeed = 1.6f;
                maxRespawnTime = 1.1f;
                difficultGrade = DifficultGrade.Grade_4;
                break;
            case DifficultGrade.Grade_4:
                patternMaxSpeed = 1.2f;
                maxRespawnTime = 0.6f;
                difficultGrade = DifficultGrade.Grade_5;
                break;
            case DifficultGrade.Grade_5:
                patternMaxSpeed = 1.3f;
                maxRespawnTime = 0.8f;
                difficultGrade = DifficultGrade.Grade_6;
                break;
            case DifficultGrade.Grade_6:
                patternMaxSpeed = 1.4f;
                maxRespawnTime = 0.6f;
                difficultGrade = DifficultGrade.Grade_7;
                break;
            case DifficultGrade.Grade_7:
                patternMaxSpeed = 1.8f;
                maxRespawnTime = 0.9f;
                difficultGrade = DifficultGrade.Grade_8;
                break;
            case DifficultGrade.Grade_8:
                patternMaxSpeed = 1.5f;
                maxRespawnTime = 0.5f;
                difficultGrade = DifficultGrade.Grade_9;
                break;
            case DifficultGrade.Grade_9:
                patternMaxSpeed = 1.8f;
                maxRespawnTime = 0.8f;
                difficultGrade = DifficultGrade.Grade_Last;
                break;
            case DifficultGrade.Grade_Last:
                patternMaxSpeed = 1.6f;
                maxRespawnTime = 0.4f;
                difficultGrade = DifficultGrade.Grade_Last;
                break;
        }
    }

    /// <summary>
    /// Rebuilds and reshuffles the set once every pattern in it has been handed out, so no pattern
    /// repeats within one pass.
    /// </summary>
    private void _CheckCurrentPatternEnd()
    {
        if (IndexForCurrentPatterns >= currentPatterns.Count)
        {
            _ChangeCurrentPatterns();
        }
    }

    /// <summary>
    /// Fills the set from the lists that belong to the current grade, shuffles it and restarts the
    /// position.
    /// </summary>
    private void _ChangeCurrentPatterns()
    {
        //  리셋
        currentPatterns.Clear();

        switch (difficultGrade)
        {
            case DifficultGrade.Grade_1:
                _InsertCurrentPattenrs(easyPatterns);
                break;

            case DifficultGrade.Grade_2:
                _InsertCurrentPattenrs(nomalPatterns);
                break;

            case DifficultGrade.Grade_3:
                _InsertCurrentPattenrs(hardPatterns);
                break;

            // Grades 4, 6 and 8 use only the hell list.
            case DifficultGrade.Grade_4:
            case DifficultGrade.Grade_6:
            case DifficultGrade.Grade_8:
                _InsertCurrentPattenrs(hellPatterns);
                break;
            // Grades 5, 7, 9 and Last mix the hard and hell lists.
            case DifficultGrade.Grade_9:
            case DifficultGrade.Grade_Last:
            case DifficultGrade.Grade_5:
            case DifficultGrade.Grade_7:
                _InsertCurrentPattenrs(hardPatterns);
                _InsertCurrentPattenrs(hellPatterns);
                break;
        }

        // The shuffled result replaces the list reference, so any caller holding the old
        // currentPatterns list does not see the new order.
        currentPatterns = LornerenUtil.Util.Shuffle(currentPatterns);
        IndexForCurrentPatterns = 0;
    }

    /// <summary>
    /// Contains skips a GuideLine that is already present, so a pattern that is in both the hard
    /// and hell lists appears once in a mixed set.
    /// </summary>
    private void _InsertCurrentPattenrs(List<GuideLine> patterns)
    {
        for (int i = 0; i < patterns.Count; i++)
        {
            if (!currentPatterns.Contains(patterns[i]))
            {
                currentPatterns.Add(patterns[i]);
            }
        }
    }

    /// <summary>
    /// Called each frame by its owner; adds the frame time to the timer and spawns once the drawn
    /// delay has passed.
    /// </summary>
    public void UpdateRespawnManager()
    {
        respawnTimer += Time.deltaTime;

        // 한 번에 나오는 유닛의 갯수를 제한한다
        if (respawnTimer >= respawnTime)
        {
            if (ObjectPools.Instance.activeObjects.ContainsKey(ObjectType.Unit) && ObjectPools.Instance.activeObjects[ObjectType.Unit].ContainsKey(0))
            {
                int enemyCnt = 0;
                for (int i = 0; i < ObjectPools.Instance.activeObjects[ObjectType.Unit][0].Count; i++)
                {
                    Unit unit = ObjectPools.Instance.activeObjects[ObjectType.Unit][0][i] as Unit;
                    if (unit.isEnemy)
                    {
                        enemyCnt += 1;
                    }

                    // With more than five enemies active it returns without resetting the timer,
                    // so the spawn is retried every frame until an enemy leaves the pool.
                    if (enemyCnt > 5)
                    {
                        return;
                    } // end of if. 
                } // end of for i
            }

            RespawnUnit();
        }
    }
}
