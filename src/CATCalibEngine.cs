/*
 * Calibrates a question bank from a group of calibration students in one pass at scene start. Each
 * student is sorted into group A, B or C by score against two cut-offs, and those group flags are
 * written back into the project's CalibStudents.txt. Start then builds one Item per question
 * holding add-one-smoothed chances of a correct answer, overall and per group, plus the gaps
 * between groups. The Items go to Items.txt as twelve pipe-separated lines, and then
 * EditorMaster's finished method is called. Item also offers a full constructor, a field-by-field
 * Equals and a descending float comparer.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CATCalibEngine : MonoBehaviour
{
    public string projName;
    /// <summary>
    /// Grouping thresholds: a score at or above cutOffA is A, at or above cutOffB but below cutOffA
    /// is B, anything lower is C; with 80 and 50, a score of 65 lands in B.
    /// </summary>
    public float cutOffA;
    public float cutOffB;

    /// <summary>
    /// Each student's answersCorrect is read by question index, so its order must match questions
    /// and it needs at least questions.Count entries.
    /// </summary>
    public List<CaliberationStudent> calibStudents;
    public List<Question> questions;
    /// <summary>
    /// Start appends one Item per question after anything already in the list, and printItems
    /// writes the whole list.
    /// </summary>
    public List<Item> items;
    public GameObject editorMaster;

    // Start is called before the first frame update
    void Start()
    {
        // The whole file is read into memory first, because the loop below empties the same file
        // on its first line and rebuilds it.
        string[] lines = File.ReadAllLines("Assets/Projects/" + projName + "/CalibStudents.txt");
        // Runs before the file rewrite and the item loop, which both read these flags.
        foreach (CaliberationStudent s in calibStudents){
            if (s.score >= cutOffA){
                s.Astudent = true;
            }
            else if (s.score >= cutOffB && s.score < cutOffA){
                s.Bstudent = true;
            }
            else{
                s.Cstudent = true;
            }
        }
        // Index of the student whose block is being written; it advances right after that block's
        // third flag line.
        int count = 0;
        for (int i = 0; i < lines.Length; i++){
            // The first line goes out with WriteAllText, which empties the file before every later
            // append.
            if (i == 0){
                File.WriteAllText("Assets/Projects/" + projName + "/CalibStudents.txt", lines[0] + System.Environment.NewLine);
            }
            else if (i == count*6 + 3){
                File.AppendAllText("Assets/Projects/" + projName + "/CalibStudents.txt", calibStudents[count].Astudent.ToString() + System.Environment.NewLine);
            }
            else if (i == count*6 + 4){
                File.AppendAllText("Assets/Projects/" + projName + "/CalibStudents.txt", calibStudents[count].Bstudent.ToString() + System.Environment.NewLine);
            }
            else if (i == count*6 + 5){
                File.AppendAllText("Assets/Projects/" + projName + "/CalibStudents.txt", calibStudents[count].Cstudent.ToString() + System.Environment.NewLine);
                count++;
            }
            else{
                File.AppendAllText("Assets/Projects/" + projName + "/CalibStudents.txt", lines[i] + System.Environment.NewLine);
            }
        }
       

        // Items are built in the same order as questions, so each column of Items.txt lines up
        // with a question index.
        for (int i = 0; i < questions.Count; i++){
            Item newItem = new Item();
            // A new Question is built from the text fields, so the Item does not share the list's
            // own Question instance.
            newItem.question = new Question(questions[i].question, questions[i].correct, questions[i].wrong1, questions[i].wrong2, questions[i].wrong3);
            // Counts are floats, so the smoothing below divides without integer truncation.
            float correctAnswersA = 0f;
            float incorrectAnswersA = 0f;
            float correctAnswersB = 0f;
            float incorrectAnswersB = 0f;
            float correctAnswersC = 0f;
            float incorrectAnswersC = 0f;
            float totalCorrectAnswers = 0f;
            float totalIncorrectAnswers = 0f;

            // Every student adds one to either the total correct or the total incorrect count and
            // to exactly one group count; a student with neither the A nor the B flag counts as
            // group C.
            foreach(CaliberationStudent s in calibStudents){
                if (s.answersCorrect[i]){
                    totalCorrectAnswers += 1f;
                    if (s.Astudent){
                        correctAnswersA += 1f;
                    }
                    else if (s.Bstudent){
                        correctAnswersB += 1f;
                    }
                    else{
                        correctAnswersC += 1f;
                    }
                }
                else{
                    totalIncorrectAnswers += 1f;
                    if (s.Astudent){
                        incorrectAnswersA += 1f;
                    }
                    else if (s.Bstudent){
                        incorrectAnswersB += 1f;
                    }
                    else{
                        incorrectAnswersC += 1f;
                    }
                }
            }

            //Lidstoners Rule of S-Bar
            newItem.correctAnsProb = (totalCorrectAnswers + 1) / (totalCorrectAnswers + totalIncorrectAnswers + 2);
            // Add-one smoothing for each group as for the total: 3 correct and 1 wrong gives 4/6 ≈
            // 0.667, with an incorrect chance of 0.333. A group with no students gets 1/2, so an
            // empty group never divides by zero.
            newItem.correctAnsAProb = (correctAnswersA + 1) / (correctAnswersA + incorrectAnswersA + 2);
            newItem.incorrectAnsAProb = 1 - newItem.correctAnsAProb;
            newItem.correctAnsBProb = (correctAnswersB + 1) / (correctAnswersB + incorrectAnswersB + 2);
            newItem.incorrectAnsBProb = 1 - newItem.correctAnsBProb;
            newItem.correctAnsCProb = (correctAnswersC + 1) / (correctAnswersC + incorrectAnswersC + 2);
            newItem.incorrectAnsCProb = 1 - newItem.correctAnsCProb;
            // Each gap is the higher group's smoothed correct chance minus the lower group's: A
            // 0.8, B 0.5 and C 0.4 give DiCB 0.1, DiBA 0.3 and DiCA 0.4. A negative value means
            // the lower group did better on that question.
            newItem.DiCB = newItem.correctAnsBProb - newItem.correctAnsCProb;
            newItem.DiBA = newItem.correctAnsAProb - newItem.correctAnsBProb;
            newItem.DiCA = newItem.correctAnsAProb - newItem.correctAnsCProb;
            items.Add(newItem);
        }
        // Items.txt is fully written before EditorMaster is told the run has finished.
        printItems();
        editorMaster.GetComponent<EditorMaster>().finished();
    }

    /// <summary>
    /// Builds twelve strings, one per Item field, each joining all items' values with '|'. They
    /// become the lines of Items.txt in this order: question text, correct answer, overall chance,
    /// A correct, A incorrect, B correct, B incorrect, C correct, C incorrect, DiCB, DiBA, DiCA.
    /// </summary>
    private void printItems(){
        string questionString = string.Empty;
        string correctStringAnswer = string.Empty;
        string correctProbability = string.Empty;
        string correctAStudentAnsProb = string.Empty;
        string incorrectAStudentAnsProb = string.Empty;
        string correctBStudentAnsProb = string.Empty;
        string incorrectBStudentAnsProb = string.Empty;
        string correctCStudentAnsProb = string.Empty;
        string incorrectCStudentAnsProb = string.Empty;
        string diCB = string.Empty;
        string diBA = string.Empty;
        string diCA = string.Empty;
        for (int i = 0; i < items.Count; i++){
    
            // The first item gets no leading separator and later ones are prefixed with '|', so
            // two items give a line like 0.5|0.667; values containing '|' would shift the columns.
            if (i == 0){
                questionString += items[i].question.question;
                correctStringAnswer += items[i].question.correct;
                correctProbability += items[i].correctAnsProb.ToString();
                correctAStudentAnsProb += items[i].correctAnsAProb.ToString();
                incorrectAStudentAnsProb += items[i].incorrectAnsAProb.ToString();
                correctBStudentAnsProb += items[i].correctAnsBProb.ToString();
                incorrectBStudentAnsProb += items[i].incorrectAnsBProb.ToString();
                correctCStudentAnsProb += items[i].correctAnsCProb.ToString();
                incorrectCStudentAnsProb += items[i].incorrectAnsCProb.ToString();
                diCB += items[i].DiCB.ToString();
                diBA += items[i].DiBA.ToString();
                diCA += items[i].DiCA.ToString();
                
            }
            else{
                questionString += "|" + items[i].question.question;
                correctStringAnswer += "|" + items[i].question.correct;
                correctProbability += "|" + items[i].correctAnsProb.ToString();
                correctAStudentAnsProb += "|" + items[i].correctAnsAProb.ToString();
                incorrectAStudentAnsProb += "|" + items[i].incorrectAnsAProb.ToString();
                correctBStudentAnsProb += "|" + items[i].correctAnsBProb.ToString();
                incorrectBStudentAnsProb += "|" + items[i].incorrectAnsBProb.ToString();
                correctCStudentAnsProb += "|" + items[i].correctAnsCProb.ToString();
                incorrectCStudentAnsProb += "|" + items[i].incorrectAnsCProb.ToString();
                diCB += "|" + items[i].DiCB.ToString();
                diBA += "|" + items[i].DiBA.ToString();
                diCA += "|" + items[i].DiCA.ToString();
                
            }
            // Overwritten on every pass with the items seen so far, so after the loop it holds
            // them all; an empty list writes nothing and leaves any earlier Items.txt in place.
            File.WriteAllText("Assets/Projects/" + projName + "/Items.txt", questionString + System.Environment.NewLine + correctStringAnswer +
                                                                        System.Environment.NewLine + correctProbability + 
                                                                        System.Environment.NewLine + correctAStudentAnsProb +
                                                                        System.Environment.NewLine + incorrectAStudentAnsProb + 
                                                                        System.Environment.NewLine + correctBStudentAnsProb +
                                                                        System.Environment.NewLine + incorrectBStudentAnsProb + 
                                                                        System.Environment.NewLine + correctCStudentAnsProb + 
                                                                        System.Environment.NewLine + incorrectCStudentAnsProb +
                                                                        System.Environment.NewLine + diCB + 
                                                                        System.Environment.NewLine + diBA + 
                                                                        System.Environment.NewLine + diCA);
        }
    }
}
    
    
    
    /// <summary>
    /// Calibration data for one question; Start above never sets Iij or the Uij fields, so they
    /// stay 0 unless the full constructor fills them.
    /// </summary>
    public class Item : IComparer<float>, IEquatable<Item>
    {
        public Question question;
        public float correctAnsProb;
        public float correctAnsAProb;
        public float incorrectAnsAProb;
        public float correctAnsBProb;
        public float incorrectAnsBProb;
        public float correctAnsCProb;
        public float incorrectAnsCProb;
        public float DiCB;
        public float DiBA;
        public float DiCA;
        public float Iij;  
        public float Uij_CB;
        public float Uij_BA;
        public float Uij_CA;
        public float UijA;

        public Item(){}    

        /// <summary>
        /// Sets every field and builds the Question from its five text parts.
        /// </summary>
        public Item(string question, string correct, string wrong1, string wrong2, string wrong3, float correctAnsProb, float correctAnsAProb, float incorrectAnsAProb, float correctAnsBProb,
        float incorrectAnsBProb, float correctAnsCProb, float incorrectAnsCProb, float DiCB, float DiBA, float DiCA, float Iij, float Uij_CB, float Uij_BA, float Uij_CA, float UijA){
            this.question = new Question(question, correct, wrong1, wrong2, wrong3);
            this.correctAnsProb = correctAnsProb;
            this.correctAnsAProb = correctAnsAProb;
            this.correctAnsBProb = correctAnsBProb;
            this.incorrectAnsAProb = incorrectAnsAProb;
            this.incorrectAnsBProb = incorrectAnsBProb;
            this.correctAnsCProb = correctAnsCProb;
            this.incorrectAnsCProb = incorrectAnsCProb;
            this.DiCB = DiCB;
            this.DiBA = DiBA;
            this.DiCA = DiCA;
            this.Iij = Iij;
            this.Uij_CB = Uij_CB;
            this.Uij_BA = Uij_BA;
            this.Uij_CA = Uij_CA;
            this.UijA = UijA;
        }

        /// <summary>
        /// True when the five question texts and the ten probability and gap fields all match
        /// exactly as floats; Iij and the Uij fields are not compared.
        /// </summary>
        public bool Equals(Item other) {
            if (this.question.question == other.question.question &&
            this.question.correct == other.question.correct &&
            this.question.wrong1 == other.question.wrong1 &&
            this.question.wrong2 == other.question.wrong2 &&
            this.question.wrong3 == other.question.wrong3 &&
            this.correctAnsProb == other.correctAnsProb &&
            this.correctAnsAProb == other.correctAnsAProb &&
            this.correctAnsBProb == other.correctAnsBProb &&
            this.correctAnsCProb == other.correctAnsCProb &&
            this.incorrectAnsAProb == other.incorrectAnsAProb &&
            this.incorrectAnsBProb == other.incorrectAnsBProb &&
            this.incorrectAnsCProb == other.incorrectAnsCProb &&
            this.DiCA == other.DiCA &&
            this.DiCB == other.DiCB &&
            this.DiBA == other.DiBA)
                return true;
            return false;
        }

        public override string ToString() {
            return question.ToString() + " correctAnsProb = " + correctAnsProb + " correctAnsAProb = " +
             correctAnsAProb + " incorrectAnsAProb = " + incorrectAnsAProb + " correctAnsBProb = " + correctAnsBProb +
             " incorrectAnsBProb = " + incorrectAnsBProb + " correctAnsCProb = " + correctAnsCProb + " incorrectAnsCProb = " + 
             incorrectAnsCProb + " DiCB = " + DiCB + " DiBA = " + DiBA + " DiCA = " + DiCA + " Iij = " + Iij + " Uij_CB = " + Uij_CB +
             " Uij_BA = " + Uij_BA + " Uij_CA = " + Uij_CA + "Uij|A = " +UijA;
        }

        /// <summary>
        /// Orders floats from largest to smallest: Compare(0.7, 0.3) returns -1, so 0.7 comes first
        /// when an Item is passed as the comparer to a float sort.
        /// </summary>
        public int Compare(float Uij_item, float Uij_other){
            if (Uij_item == Uij_other){
                return 0;
            }
            else if (Uij_item > Uij_other){
                return -1;
            }
            else{
                return 1;
            }
        }
    }
