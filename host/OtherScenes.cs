/*
 * Builds the TrueFalse and Video scenes for Scenes.Build, creating the named objects their scripts
 * look up and filling TFMaster's and VideoMode's fields.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>The scenes that no script loads (the host's `scene` command does): true/false and video.</summary>
public static partial class Scenes
{
    /// <summary>A list with the Viewport/Content that the items sit in.</summary>
    static GameObject List(string name, GameObject parent)
    {
        // Items go under LIST/Viewport/Content, e.g. Statements/Viewport/Content; the outer object
        // is returned, so callers add components to it, not to Content.
        GameObject list = Obj(name, parent);
        Obj("Content", Obj("Viewport", list));
        return list;
    }

    static void TrueFalse()
    {
        GameObject canvas = Obj("Canvas");
        TFMaster master = Add<TFMaster>("TFMaster");
        master.background = Add<Image>("background", canvas);
        master.bgm = Add<AudioSource>("bgm");
        List("Statements", canvas);
        // Trues and Falses each get a DropZone, making them the drop targets that a drag onto them
        // reaches.
        List("Trues", canvas).AddComponent<DropZone>();
        List("Falses", canvas).AddComponent<DropZone>();
        Obj("QuestionPos", canvas);
        WithText("Answer", canvas);
        master.ScoreText = WithText("ScoreText", canvas, false);
        master.TimeText = WithText("TimeText", canvas, false);
        master.instructionPanel = Panel("instructionPanel", canvas, "Instruction Text");
        master.scoreBonusPanel = Panel("scoreBonusPanel", canvas, "Bonus Text");
        master.explainationPanel = Panel("explainationPanel", canvas, "Explaination Text");

        // The question and statement templates get a child named Text with a Text component and,
        // where added, a child named Image.
        master.TextQuestion = Prefab("TextQuestion");
        Label("Text", master.TextQuestion);
        master.ImageQuestion = Prefab("ImageQuestion");
        master.ImageQuestion.AddComponent<Image>();
        master.TextImageQuestion = Prefab("TextImageQuestion");
        Label("Text", master.TextImageQuestion);
        Add<Image>("Image", master.TextImageQuestion);
        master.Statement = Prefab("Statement");
        master.Statement.AddComponent<StatementScript>();
        Label("Text", master.Statement);
        Add<Image>("Image", master.Statement);
    }

    static void Video()
    {
        VideoMode video = Add<VideoMode>("VideoMode");
        video.player = Add<VideoPlayer>("player");
        video.audioSource = Add<AudioSource>("audioSource");
    }
}
