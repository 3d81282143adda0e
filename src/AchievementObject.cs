/*
 * Shows one achievement chain as a UI row: a base achievement, its ordered child tiers, and a star
 * per entry with an earned count. Achievements fills childAchievements and sets achievement before
 * calling Init, which stores the base, spawns stars and shows either the base or the first
 * unearned tier. SetProgress refreshes the texts and bar; when the shown entry is earned it calls
 * NextAchievement, which hands the running progress to the next tier and shows it through Setup.
 * SetStars reads the children of starParent by index: the base first, then each child tier in list
 * order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AchievementObject : MonoBehaviour
{
    [SerializeField] Text nameText;
    [SerializeField] Text descText;
    [SerializeField] Text dateText;
    [SerializeField] Text progressText;
    [SerializeField] Text percentText;
    [SerializeField] Text starText;
    [SerializeField] Image progressBar;
    [SerializeField] Image mainStar;
    [SerializeField] GameObject starPrefab;
    [SerializeField] Transform starParent;
    public Achievement achievement;
    /// <summary>
    /// Stays the chain's head while achievement moves on to later tiers; SetStars and
    /// Achievements.GetAchievementProgress use it to identify the row.
    /// </summary>
    public Achievement baseAchievement;
    public List<Achievement> childAchievements = new List<Achievement>();
    int starCount;
    /// <summary>
    /// Set once NextAchievement finds every tier earned, so SetProgress stops trying to advance.
    /// </summary>
    bool allCompleted = false;

    public void Init()
    {
        baseAchievement = achievement;

        // A row with no child tiers gets no stars.
        if (childAchievements.Count > 0)
        {
            AddStars();
        }

        // An earned head skips straight to the first unearned tier, which Setup then shows.
        if (childAchievements.Count > 0 && achievement.earned)
        {
            NextAchievement();
        }
        else
        {
            Setup();
        }
    }

    void Setup()
    {
        SetStars();

        nameText.text = achievement.Name;
        descText.text = achievement.description;

        SetProgress();
    }

    public void SetProgress()
    {
        progressText.text = NumberFormat.FormatNumber(achievement.progress) + " / " + NumberFormat.FormatNumber(achievement.goal);
        // Both values are floats, so the bar gets a fraction: 250 of 1000 fills 0.25 and shows
        // "25%".
        progressBar.fillAmount = achievement.progress / achievement.goal;
        float percent = Mathf.RoundToInt((achievement.progress / achievement.goal) * 100f);
        percentText.text = percent.ToString() + "%";

        // An unearned achievement keeps the default DateTime, so its date is left blank.
        if(achievement.date == DateTime.MinValue)
        {
            dateText.text = string.Empty;
        }
        else
        {
            dateText.text = achievement.date.ToShortDateString();
        }

        SetMainStarColor(achievement.earned);

        if (achievement.earned)
        {
            SetStars();

            if (childAchievements.Count > 0 && !allCompleted)
            {
                NextAchievement();
            }
        }
    }

    void NextAchievement()
    {     
        for(int i = 0; i < childAchievements.Count; i++)
        {
            if (!childAchievements[i].earned)
            {
                // Progress counts the same total along the chain, so a new tier starts from what
                // the finished one reached: 1000 clicks carry into the 10000 goal as 1000 / 10000.
                if(childAchievements[i].progress < achievement.progress)
                {
                    childAchievements[i].progress = achievement.progress;
                }

                achievement = childAchievements[i];
                Setup();

                return;
            }
        }

        // No tier is unearned, so the row stays on the last tier.
        allCompleted = true;

        if (allCompleted)
        {
            achievement = childAchievements[childAchievements.Count - 1];
            Setup();
        }
    }

    void SetMainStarColor(bool earned)
    {
        if (earned)
        {
            mainStar.color = Color.white;
        }
        else
        {
            mainStar.color = new Color32(60, 60, 60, 255);
        }
    }

    void AddStars()
    {
        for(int i = 0; i < childAchievements.Count; i++)
        {
            GameObject star = Instantiate(starPrefab, starParent);

            if (!childAchievements[i].earned)
            {
                star.GetComponent<Image>().color = new Color32(60, 60, 60, 255);
            }
        }
    }

    void SetStars()
    {
        starCount = 0;
        var list = new List<Achievement>();
        list.Add(baseAchievement);

        foreach (Achievement a in childAchievements)
        {
            list.Add(a);
        }

        // Star i is child i of starParent; list entry 0 is the base, then the tiers in order.
        for (int i = 0; i < list.Count; i++)
        {
            var star = starParent.GetChild(i).GetComponent<Image>();
            
            if (!list[i].earned)
            {
                star.color = new Color32(60, 60, 60, 255);
            }
            else
            {
                star.color = new Color32(255, 255, 255, 255);
                starCount++;
            }
        }

        // The total counts the base plus its tiers: a head with nine tiers, three of them earned,
        // reads "4 / 10".
        starText.text = starCount + " / " + (childAchievements.Count + 1);
    }
}
