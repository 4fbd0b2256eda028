/*
 * Lists the kinds of score: best score, best time or total score.
 */
using UnityEngine;

public enum ScoreType
{
    BestScore, BestTime, TotalScore
}
