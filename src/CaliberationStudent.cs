/*
 * Holds one calibration student's per-question correctness and overall score, built either from a
 * saved '|'-separated answer string or as an all-incorrect blank of a given length. Its natural
 * ordering puts higher scores first, and CompareStudentTitles gives a second ordering by title
 * length, then text, so numbered titles sort numerically.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CaliberationStudent : MonoBehaviour, IComparable<CaliberationStudent>
{
    public String studentTitle;
    public List<bool> answersCorrect;
    public float score;   
    public bool Astudent;
    public bool Bstudent;
    public bool Cstudent;

    /// <summary>
    /// Each '|'-separated token becomes one entry, and only an exact "C" counts as correct, so
    /// "C|W|C" gives true, false, true, while an empty string yields a single false.
    /// </summary>
    public CaliberationStudent(String studentTitle, String answers, float score) {
        this.studentTitle = studentTitle;
        String[] answersCorrectStr = answers.Split('|');
        this.answersCorrect = new List<bool>();
        for (int i = 0; i < answersCorrectStr.Length; i++){
            if (answersCorrectStr[i].Equals("C"))
            {
                this.answersCorrect.Add(true);
            }
            else
            {
                this.answersCorrect.Add(false);
            }
        }

        this.score = score;
    }

    public CaliberationStudent(String studentTitle, int answersCount)
    {
        this.studentTitle = studentTitle;
        this.answersCorrect = new List<bool>();
        for (int i = 0; i < answersCount; i++)
        {
            this.answersCorrect.Add(false);
        }
    }

    /// <summary>
    /// Reverses the usual order so List.Sort puts the highest score at index 0; equal scores
    /// compare as 0.
    /// </summary>
    public int CompareTo(CaliberationStudent other) {
        if (this.score == other.score) 
        { 
            return 0; 
        } 
        if (this.score > other.score)
        { 
            return -1; 
        } 
        else
        {
            return 1;
        }
    }

    public static int CompareStudentTitles(CaliberationStudent x, CaliberationStudent y)
    {
        // Comparing length first makes "Student 2" sort before "Student 10", which a plain string
        // comparison would not.
        if (x.studentTitle.Length != y.studentTitle.Length)
        {
            return x.studentTitle.Length.CompareTo(y.studentTitle.Length);
        }
        else
        {
            return x.studentTitle.CompareTo(y.studentTitle);
        }
    }
}
