/*
 * One leaderboard row with rank, name and score texts and a background image that the table view
 * recolours. Each setter writes its string straight into the matching Text field.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Used by <see cref="LeaderboardView"/> to display an arbitrary leaderboard entry.
/// </summary>
public class LeaderboardViewEntry : MonoBehaviour
{
    [SerializeField]
    private Text _rankText;

    [SerializeField]
    private Text _nameText;

    [SerializeField]
    private Text _scoreText;

    [SerializeField]
    private Image _bgImage;

    public Image BackgroundImage
    {
        get { return _bgImage; }
    }

    public void SetRank(string rank)
    {
        _rankText.text = rank;
    }

    public void SetName(string name)
    {
        _nameText.text = name;
    }

    public void SetScore(string score)
    {
        _scoreText.text = score;
    }
}
