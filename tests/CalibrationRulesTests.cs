using System.Collections.Generic;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CalibrationRulesTests
{
    [Fact]
    public void AnswersCountOnlyAnExactC()
    {
        // The string has five fields and only an exact upper-case C counts, so the empty field and
        // the lower-case c are both wrong.
        var student = new CaliberationStudent("Student1", "C|I|C||c", 60f);
        Assert.Equal(new List<bool> { true, false, true, false, false }, student.answersCorrect);
    }

    [Fact]
    public void StudentsSortByScoreHighestFirstAndByTitleNumerically()
    {
        var list = new List<CaliberationStudent>
        {
            new CaliberationStudent("Student10", "C", 40f),
            new CaliberationStudent("Student9", "C", 90f),
            new CaliberationStudent("Student2", "C", 65f),
        };
        list.Sort();
        Assert.Equal(new[] { 90f, 65f, 40f }, list.ConvertAll(s => s.score));
        // Numeric order puts Student9 before Student10, which plain string order would not.
        list.Sort(CaliberationStudent.CompareStudentTitles);
        Assert.Equal(new[] { "Student2", "Student9", "Student10" }, list.ConvertAll(s => s.studentTitle));
    }
}
