using UnityEngine;

// The patients of scenarios 2 to 5 as far as the scenes dress them: the skin that the title's
// settings editor sets.
public static partial class Scenes
{
    // The patient's body and legs with a SkinColorChanger for settings scenario scenarioId (1: the
    // patient of scenarios 3 and 5, 2: Margrethe, 3: the stroke patient of scenario 4). Its renderers
    // for each of those patients ("Wagner" for 1) are this patient's own here; each of its three
    // lists holds a blank placeholder material for that skin colour.
    private static SkinColorChanger Skin(GameObject patient, int scenarioId)
    {
        SkinnedMeshRenderer body = Child("BodyArms", patient.transform).AddComponent<SkinnedMeshRenderer>();
        body.materials = new[] { Blank("Skin"), Blank("Skin"), Blank("Clothes") };
        SkinnedMeshRenderer legs = Child("Legs", patient.transform).AddComponent<SkinnedMeshRenderer>();
        legs.materials = new[] { Blank("Skin") };
        SkinColorChanger skin = patient.AddComponent<SkinColorChanger>();
        skin._scenarioId = scenarioId;
        skin._wagnerBodyArms = body;
        skin._wagnerLegs = legs;
        skin._margrethe = body;
        skin._smithBodyArms = body;
        skin._smithLegs = legs;
        Material[] colours = { Blank("SkinColor0"), Blank("SkinColor1"), Blank("SkinColor2") };
        skin._materials1.AddRange(new[] { colours[0], colours[0], colours[0] });
        skin._materials2.AddRange(new[] { colours[1], colours[1], colours[1] });
        skin._materials3.AddRange(new[] { colours[2], colours[2], colours[2] });
        return skin;
    }
}
