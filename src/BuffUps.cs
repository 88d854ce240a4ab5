/// <summary>
/// A gun-care item: its name, how many shots it lasts, and the percentages it adds to the gun's
/// stats while active.
/// </summary>
[System.Serializable]
public class BuffUps {
    public string name;
    public int duration;
    public int damageIncreament;
    public int reloadTimeDecreament;
    public int stabilityIncreament;
    public int maxZoomIncreament;
    public int rangeIncreament;
}
