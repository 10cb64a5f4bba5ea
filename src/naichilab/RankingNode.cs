/*
 * Holds one ranking row's UI texts: place number, player name and score.
 */
using UnityEngine;
using UnityEngine.UI;

namespace naichilab
{
    public class RankingNode : MonoBehaviour
    {
        public Text NoText;
        public Text NameText;
        public Text ScoreText;
    }
}
