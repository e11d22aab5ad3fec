/*
 * Contract for sending one Score and fetching the stored Scores.
 */
using UnityEngine;

public interface IPostScores {

    void PostScores(Score score);
    Scores GetScores();
}
