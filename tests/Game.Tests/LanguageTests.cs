using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Job 3: texts in the player's language (LanguageComponent, LanguageChecker, LanguageDetection, TextManager's fitting).
// The texts file holds English and each language LanguageDetection returns.
public class LanguageTests : GameTest
{
    // A text mesh with the collider its text must fit in, as the interface prefabs hold.
    static TextMesh Label(string name, float characterSize, float width, float height)
    {
        // The collider's width and height are the box the text must fit; the tests compare the
        // renderer's bounds with the collider's.
        GameObject label = new GameObject(name);
        TextMesh mesh = label.AddComponent<TextMesh>();
        mesh.characterSize = characterSize;
        label.AddComponent<BoxCollider>().size = new Vector3(width, height, 1f);
        return mesh;
    }

    [Fact]
    public void LanguageComponentFillsItsMeshWithItsTextWrappedToTheCollider()
    {
        Boot();
        TextMesh mesh = Label("PopupText", 0.1f, 2f, 1f);
        mesh.gameObject.AddComponent<LanguageComponent>().textId = TextIds.popup_id;
        // A few frames so LanguageComponent has filled the mesh before it is read.
        Host.Step(5);

        // "Welcome! Use the arrows to choose, and OK to confirm." does not fit in 2 units at 0.1 a character:
        // one step smaller and wrapped by words, each line as TextManager builds it.
        Assert.Equal("Welcome! Use the \narrows to choose, \nand OK to confirm. ", mesh.text);
        // 0.1 less one step of 0.001 gives 0.099; only four decimals are compared, so float error
        // does not fail it.
        Assert.Equal(0.099f, mesh.characterSize, 4);
        Assert.True(mesh.renderer.bounds.size.x <= mesh.collider.bounds.size.x);

        // Enabled while the game is paused, it still fills its text and leaves the game paused.
        Time.timeScale = 0f;
        // Created after timeScale is set to 0, so it must fill its text while scaled time stands
        // still.
        TextMesh paused = Label("ShopTitle", 0.1f, 2f, 1f);
        paused.gameObject.AddComponent<LanguageComponent>().textId = TextIds.shop_id;
        Host.Step(5);
        Assert.Equal("Shop", paused.text);
        // The component must not restore timeScale itself.
        Assert.Equal(0f, Time.timeScale);
        Assert.Null(Host.LastException);
    }

    [Fact]
    public void LanguageCheckerCyclesThroughTheFourteenLanguagesEverySpeedSeconds()
    {
        Boot();
        GameObject go = new GameObject("LanguageChecker");
        go.AddComponent<TextMesh>();
        LanguageChecker checker = go.AddComponent<LanguageChecker>();
        try
        {
            // One frame first, so the checker has started before the 30-frame periods are counted.
            Host.Step(1);
            List<SuportedLanguages> seen = new List<SuportedLanguages>();
            for (int i = 0; i < 14; i++)
            {
                Host.Step(30);
                seen.Add(TextManager.currentLanguage);
                Assert.Equal(TextManager.currentLanguage, checker.currentLanguage);
            }

            List<SuportedLanguages> expected = new List<SuportedLanguages>();
            for (int i = 1; i <= 14; i++)
                expected.Add((SuportedLanguages)(i % 14));
            Assert.Equal(expected, seen);
        }
        finally
        {
            // currentLanguage is static and outlives the test; setting it back to EN keeps the
            // other tests in English.
            TextManager.currentLanguage = SuportedLanguages.EN;
        }
    }

    [Fact]
    public void FrenchDeviceBootsInFrenchAndItsLabelsShowTheFrenchTexts()
    {
        // Set before Boot, because the device language is read while booting and stored in the
        // saved properties.
        Host.SystemLanguage = SystemLanguage.French;
        GameManager game = Boot();
        try
        {
            Assert.Equal((int)SuportedLanguages.FR, game.GetGameStatus().savedProperties.language);
            Assert.Equal(SuportedLanguages.FR, TextManager.currentLanguage);

            TextMesh mesh = Label("ShopTitle", 0.1f, 2f, 1f);
            mesh.gameObject.AddComponent<LanguageComponent>().textId = TextIds.shop_id;
            Host.Step(5);
            Assert.Equal("Boutique", mesh.text);
            Assert.Null(Host.LastException);
        }
        finally
        {
            TextManager.currentLanguage = SuportedLanguages.EN;
        }
    }

    [Fact]
    public void ChineseDevicesOfEitherScriptBootInChinese()
    {
        Host.SystemLanguage = SystemLanguage.ChineseSimplified;
        GameManager game = Boot();
        try
        {
            Assert.Equal((int)SuportedLanguages.CN, game.GetGameStatus().savedProperties.language);
            Assert.Equal(SuportedLanguages.CN, TextManager.currentLanguage);
            // Changed after boot, so only the detection is checked, not a second boot.
            Host.SystemLanguage = SystemLanguage.ChineseTraditional;
            Assert.Equal(SuportedLanguages.CN, LanguageDetection.GetDeviceLanguage());
        }
        finally
        {
            TextManager.currentLanguage = SuportedLanguages.EN;
        }
    }

    [Fact]
    public void JapaneseTextIsWrappedByCharactersToFitItsBox()
    {
        Host.SystemLanguage = SystemLanguage.Japanese;
        // A TextManager of its own that reads the same texts file without booting the game.
        TextManager texts = new TextManager();
        texts.ReadXML("GameTextXML");
        texts.SetCurrentLanguage(LanguageDetection.GetDeviceLanguage());
        TextMesh mesh = Label("TutorialText", 0.1f, 2f, 1f);
        try
        {
            // No spaces to split at: TextManager's JP/CN branch breaks the lines between characters, and loses none.
            texts.GetTextToMatchCollider(TextIds.heliTutorial_id.ToString(), mesh);
            string text = texts.GetText(TextIds.heliTutorial_id.ToString());
            Assert.DoesNotContain(" ", text);
            Assert.Contains("\n", mesh.text);
            // With the added spaces and line breaks taken out the text is unchanged, so no
            // character is dropped at a break.
            Assert.Equal(text, mesh.text.Replace(" ", "").Replace("\n", ""));
            Assert.True(mesh.renderer.bounds.size.x <= mesh.collider.bounds.size.x);
            Assert.True(mesh.renderer.bounds.size.y <= mesh.collider.bounds.size.y);
        }
        finally
        {
            TextManager.currentLanguage = SuportedLanguages.EN;
        }
    }

    [Fact]
    public void ALanguageWithoutItsColumnTakesTheCodesOwnErrorPath()
    {
        TextManager texts = new TextManager();
        texts.ReadXML("GameTextXML");

        try
        {
            // PT (reached by LanguageChecker's cycling) has a branch in GetText but no column in the file.
            texts.SetCurrentLanguage(SuportedLanguages.PT);
            // The error path throws a NullReferenceException whose message names the id and the
            // language.
            Exception error = Assert.Throws<NullReferenceException>(() => texts.GetText(TextIds.shop_id.ToString()));
            Assert.Equal("shop_id does not have a valid translation in PT", error.Message);

            // SV, TH, PL and AR have no branch in GetText: it answers an empty text.
            texts.SetCurrentLanguage(SuportedLanguages.SV);
            Assert.Equal("", texts.GetText(TextIds.shop_id.ToString()));
        }
        finally
        {
            TextManager.currentLanguage = SuportedLanguages.EN;
        }
    }

    [Fact]
    public void TypewriterWrappingReturnsTheFittedLinesAndLeavesTheMeshEmpty()
    {
        TextManager texts = new TextManager();
        texts.ReadXML("GameTextXML");
        texts.SetCurrentLanguage(SuportedLanguages.EN);
        TextMesh mesh = Label("StoryPopupText", 0.1f, 2f, 1f);

        List<string> lines = texts.GetTextToMatchColliderTypeWriter(TextIds.popup_id.ToString(), mesh);

        // The same lines as the wrapped mesh text in the first test, each ending with its space
        // and with no line breaks.
        Assert.Equal(new List<string> { "Welcome! Use the ", "arrows to choose, ", "and OK to confirm. " }, lines);
        Assert.Equal("", mesh.text);

        // A word wider than the collider: the characters shrink a step per try, at most 100 tries.
        TextMesh narrow = Label("Narrow", 0.1f, 0.3f, 1f);
        texts.GetTextToMatchCollider(TextIds.coinsReward_id.ToString(), narrow);
        Assert.Equal("Coins \nreward ", narrow.text);
        // 0.1 less 58 steps of 0.001 gives 0.042, well inside the 100-try cap.
        Assert.Equal(0.042f, narrow.characterSize, 4);
        Assert.True(narrow.renderer.bounds.size.x <= narrow.collider.bounds.size.x);
    }

    [Fact]
    public void TextWrappedToAWidthCountsItsSpacesAndKeepsEachLineWithinIt()
    {
        TextManager texts = new TextManager();
        texts.ReadXML("GameTextXML");
        texts.SetCurrentLanguage(SuportedLanguages.EN);
        TextMesh byWidth = new GameObject("ByWidth").AddComponent<TextMesh>();
        byWidth.characterSize = 0.1f;
        // "Welcome! Use the " is 17 characters, and adding "arrows " makes 24, over 20, so the
        // line breaks there; the next two lines take 18 and 19.
        texts.GetTextToMatchWidth(TextIds.popup_id.ToString(), byWidth, 2f);
        TextMesh formatted = new GameObject("Formatted").AddComponent<TextMesh>();
        // One font object, passed as both entries of the array.
        Font font = new Font();
        texts.GetTextWithFormatedMesh(TextIds.popup_id.ToString(), formatted, new[] { font, font }, 0.1f, 2f);

        // 2 units at 0.1 a character: 20 characters, spaces included.
        foreach (TextMesh mesh in new[] { byWidth, formatted })
            Assert.Equal("Welcome! Use the \narrows to choose, \nand OK to confirm. ", mesh.text);
    }
}
