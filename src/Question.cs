/// <summary>
/// Holds one multiple-choice item as a prompt, one correct answer and three wrong ones, all empty
/// by default; ToString shows only the prompt and the correct answer, joined by " &gt;&gt; ".
/// </summary>
public class Question {
	public string question = string.Empty;
	public string correct = string.Empty;
	public string wrong1 = string.Empty;
	public string wrong2 = string.Empty;
	public string wrong3 = string.Empty;
	 
	public Question () {
		question = string.Empty;
		correct = string.Empty;
		wrong1 = string.Empty;
		wrong2 = string.Empty;
		wrong3 = string.Empty;
	}
	 
	public Question(string question, string correct, string wrong1, string wrong2, string wrong3) {
		this.question = question;
		this.correct = correct;
		this.wrong1 = wrong1;
		this.wrong2 = wrong2;
		this.wrong3 = wrong3;
	}
	public override string ToString(){
		return question + " >> " + correct + ".";
    }
}
