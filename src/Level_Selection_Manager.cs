/*
 * Runs a swipeable carousel of level cards for the mission type picked in the mission selection
 * manager. OnEnable reads that type and the saved level index from PlayerPrefs and snaps every
 * card into place. Update then turns a horizontal mouse drag into a one-step index change and
 * eases all cards toward their slots each frame. Both placement passes share currentLevelIndex and
 * call per-slot methods that set a card's position, size, sprite and child layout for the centre,
 * one step out, two steps out, or parked further out on either side.
 */
using UnityEngine;
using UnityEngine.UI;

public class Level_Selection_Manager : MonoBehaviour
{
    /// <summary>
    /// Card sizes by distance from the centre: primary for the selected card, secondary one step
    /// away, tertiary two steps away; the parked cards three or more steps away reuse tertiarySize.
    /// </summary>
    public Vector2 primarySize;
    public Vector2 secondarySize;
    public Vector2 tertiarySize;
    /// <summary>
    /// The cards last assigned to each slot; the placement passes overwrite these every call, and a
    /// side slot that can't be filled near either end keeps its previous value.
    /// </summary>
    public RectTransform currentSprite;
    public RectTransform l2Sprite;
    public RectTransform l1Sprite;
    public RectTransform r2Sprite;
    public RectTransform r1Sprite;
    /// <summary>
    /// Card pool indexed by level. It must hold at least totalLevels entries, because placement
    /// reads up to index totalLevels-1; entries past that are hidden.
    /// </summary>
    public RectTransform[] allSprites;
    public Sprite selectedLevelSprite;
    public Sprite unSelectedLevelSprite;
    /// <summary>
    /// Anchored X for each slot from left to right: l3/r3 park every card three or more steps away,
    /// l2/r2 are tertiary, l1/r1 secondary and m the selected card. Right slots reuse the left Y
    /// values, so the two sides are mirrored.
    /// </summary>
    public float l3XPos;
    public float l2XPos;
    public float l1XPos;
    public float mXPos;
    public float r1XPos;
    public float r2XPos;
    public float r3XPos;
    public float l2YPos;
    public float l1YPos;
    public float mYPos;
    /// <summary>
    /// currentLevelIndex is the card shown in the middle and is what swipes change;
    /// currentlySelectedLevelIndex holds the value loaded from PlayerPrefs and the code here
    /// doesn't change it.
    /// </summary>
    public int currentLevelIndex;
    public int currentlySelectedLevelIndex;
    public int totalLevels;
    /// <summary>
    /// theMSM supplies the active tab. currentMissionMod is the mission type taken from it in
    /// OnEnable, and it provides the PlayerPrefs key and the mission list.
    /// </summary>
    public Mission_Selection_Manager theMSM;
    public Mission_Selection_Manager.typesOfMissions currentMissionMod;

    void OnEnable()
    {
        // Runs each time the object is enabled, so reopening after a tab change rebuilds the
        // carousel for the newly selected mission type.
        currentMissionMod = theMSM.allMissionsPossible[theMSM.currentlySelectedTab];
        // PlayerPrefs.GetInt returns 0 for a key that has never been saved, so a first visit
        // starts at the first level.
        currentlySelectedLevelIndex = PlayerPrefs.GetInt(currentMissionMod.playerPrefStorageName);
        currentLevelIndex = currentlySelectedLevelIndex;
        // Bounds for the side cards and for swiping come from the mission count.
        totalLevels = currentMissionMod.Missions.Count;
        // Snaps instead of easing, so cards don't visibly slide in from wherever they were left
        // last time.
        PlaceSpritesAbsolute();
    }
    /// <summary>
    /// Screen X at the press and at the last held frame; both are reset to 0 after each release.
    /// </summary>
    float initMouseX;
    float finalMouseX;
    void Update()
    {
        if(Input.GetMouseButtonDown(0)){
            initMouseX = Input.mousePosition.x;
        }
        // On the release frame GetMouseButton is already false, so finalMouseX keeps the position
        // from the last held frame. On the press frame it equals initMouseX.
        if(Input.GetMouseButton(0)){
            finalMouseX = Input.mousePosition.x;
        }
        if(Input.GetMouseButtonUp(0)){
            // A drag to the right of more than 100 pixels steps back and a drag to the left steps
            // forward, clamped to 0..totalLevels-1. Example: press at 500 and last held at 650
            // gives 150, so index 4 becomes 3. A tap with no movement gives 0 and changes nothing.
            float diffMouseX = finalMouseX - initMouseX;
            if(diffMouseX > 100f && currentLevelIndex > 0){
                currentLevelIndex -= 1;
            }
            if(diffMouseX < -100f && currentLevelIndex < totalLevels - 1){
                currentLevelIndex += 1;
            }
            initMouseX = 0f;
            finalMouseX = 0f;
        }
        // Called every frame, not only after a swipe, so cards keep easing toward their slots
        // until they settle.
        PlaceSpritesSmooth();
    }

    /// <summary>
    /// Gives each card its slot for the current index. Example with totalLevels 5 and index 3: card
    /// 3 is in the centre, cards 2 and 1 are on the left, card 4 is r1 only because 3 ==
    /// totalLevels-2, and card 0 is parked at l3.
    /// </summary>
    void PlaceSpritesAbsolute()
    {
        currentSprite = allSprites[currentLevelIndex];
        ApplyPrimaryDataTo(currentSprite, false);
        // Fills only the left slots that exist: index 1 has just l1, and index 0 has no left
        // neighbours.
        if(currentLevelIndex >= 2){
            l2Sprite = allSprites[currentLevelIndex - 2];
            ApplyLeftTertiaryDataTo(l2Sprite, false);
            l1Sprite = allSprites[currentLevelIndex - 1];
            ApplyLeftSecondaryDataTo(l1Sprite, false);
        }
        else if(currentLevelIndex == 1){
            l1Sprite = allSprites[currentLevelIndex - 1];
            ApplyLeftSecondaryDataTo(l1Sprite, false);
        }
        else if(currentLevelIndex == 0){
            
        }
        // Mirror of the left side, measured against the last index. With totalLevels 5, index 2
        // fills r1 and r2, index 3 fills only r1, and index 4 fills none.
        if(currentLevelIndex < totalLevels - 2){
            r2Sprite = allSprites[currentLevelIndex + 2];
            ApplyRightTertiaryDataTo(r2Sprite, false);
            r1Sprite = allSprites[currentLevelIndex + 1];
            ApplyRightSecondaryDataTo(r1Sprite, false);
        }
        else if(currentLevelIndex == totalLevels - 2){
            r1Sprite = allSprites[currentLevelIndex + 1];
            ApplyRightSecondaryDataTo(r1Sprite, false);
        }
        else if(currentLevelIndex == totalLevels - 1){
            
        }
        // Hides entries of allSprites past the mission count so no card shows for a mission that
        // doesn't exist.
        for(int j = totalLevels; j < allSprites.Length; j++ ){
            allSprites[j].gameObject.SetActive(false);
        }
        // Every card three or more steps away moves to the far-left or far-right park position
        // with tertiary layout, so a card that slides out of the visible five still has a target.
        if(currentLevelIndex >= 3){
            for(int k = currentLevelIndex-3; k >= 0; k--){
                ApplyLeftInfiniteDataTo(allSprites[k], false);
            }
        }
        if(currentLevelIndex < totalLevels - 3){
            for(int l = currentLevelIndex + 3; l < totalLevels; l++){
                ApplyRightInfiniteDataTo(allSprites[l], false);
            }
        }
    }

    /// <summary>
    /// Assigns slots the same way as PlaceSpritesAbsolute, but eases positions and sizes; sprite
    /// swaps and child layout still apply instantly.
    /// </summary>
    void PlaceSpritesSmooth()
    {
        currentSprite = allSprites[currentLevelIndex];
        ApplyPrimaryDataTo(currentSprite, true);
        if(currentLevelIndex >= 2){
            l2Sprite = allSprites[currentLevelIndex - 2];
            ApplyLeftTertiaryDataTo(l2Sprite, true);
            l1Sprite = allSprites[currentLevelIndex - 1];
            ApplyLeftSecondaryDataTo(l1Sprite, true);
        }
        else if(currentLevelIndex == 1){
            l1Sprite = allSprites[currentLevelIndex - 1];
            ApplyLeftSecondaryDataTo(l1Sprite, true);
        }
        else if(currentLevelIndex == 0){
            
        }
        if(currentLevelIndex < totalLevels - 2){
            r2Sprite = allSprites[currentLevelIndex + 2];
            ApplyRightTertiaryDataTo(r2Sprite, true);
            r1Sprite = allSprites[currentLevelIndex + 1];
            ApplyRightSecondaryDataTo(r1Sprite, true);
        }
        else if(currentLevelIndex == totalLevels - 2){
            r1Sprite = allSprites[currentLevelIndex + 1];
            ApplyRightSecondaryDataTo(r1Sprite, true);
        }
        else if(currentLevelIndex == totalLevels - 1){
            
        }
        for(int j = totalLevels; j < allSprites.Length; j++ ){
            allSprites[j].gameObject.SetActive(false);
        }
        if(currentLevelIndex >= 3){
            for(int k = currentLevelIndex-3; k >= 0; k--){
                ApplyLeftInfiniteDataTo(allSprites[k], true);
            }
        }
        if(currentLevelIndex < totalLevels - 3){
            for(int l = currentLevelIndex + 3; l < totalLevels; l++){
                ApplyRightInfiniteDataTo(allSprites[l], true);
            }
        }
    }

    /// <summary>
    /// Layout for the centre card. With smooth set, each call closes deltaTime*10 of the remaining
    /// gap. At 60 fps that is about 1/6 per frame, so the card approaches the target without ever
    /// landing exactly on it.
    /// </summary>
    void ApplyPrimaryDataTo(RectTransform s, bool smooth)
    {
        if(smooth == false){
            s.anchoredPosition = new Vector3(mXPos, mYPos, 0);
            s.GetComponent<Image>().sprite = selectedLevelSprite;
            s.sizeDelta = primarySize;
        }
        else{
            s.anchoredPosition = Vector3.Lerp(s.anchoredPosition, new Vector3(mXPos, mYPos, 0), Time.deltaTime * 10f);
            s.GetComponent<Image>().sprite = selectedLevelSprite;
            s.sizeDelta = Vector2.Lerp(s.sizeDelta, primarySize, Time.deltaTime * 10f);
        }
        // Children are looked up by name on each call, so every card needs Text_Heading,
        // Image_Level and Level_Desc_IMG, and the description image's first child must carry a
        // Text.
        Text heading = s.transform.Find("Text_Heading").GetComponent<Text>();
        heading.rectTransform.sizeDelta = primaryHeadingSize;
        heading.rectTransform.anchoredPosition = primaryHeadingPos;
        heading.color = selectedSpriteHeadingColor;
        RectTransform levelImage = s.transform.Find("Image_Level").GetComponent<RectTransform>();
        levelImage.sizeDelta = primaryImageSize;
        levelImage.anchoredPosition = primaryImagePos;
        Image levelDescImage = s.transform.Find("Level_Desc_IMG").GetComponent<Image>();
        levelDescImage.rectTransform.sizeDelta = primaryDescImageSize;
        levelDescImage.rectTransform.anchoredPosition = primaryDescImagePos;
        // The description panel is tinted with the heading colour, while its text uses the
        // separate description colour.
        levelDescImage.color = selectedSpriteHeadingColor;
        levelDescImage.transform.GetChild(0).GetComponent<Text>().color = selectedSpriteDescColor;
    }
    /// <summary>
    /// Slot next to the centre on the left; the right-hand version differs only in its X.
    /// </summary>
    void ApplyLeftSecondaryDataTo(RectTransform s, bool smooth)
    {
        if(smooth == false){
            s.anchoredPosition = new Vector3(l1XPos, l1YPos, 0f);
            s.sizeDelta = secondarySize;
            s.GetComponent<Image>().sprite = unSelectedLevelSprite;
        }
        else{
            s.anchoredPosition = Vector3.Lerp(s.anchoredPosition, new Vector3(l1XPos, l1YPos, 0), Time.deltaTime * 10f);
            s.GetComponent<Image>().sprite = unSelectedLevelSprite;
            s.sizeDelta = Vector2.Lerp(s.sizeDelta, secondarySize, Time.deltaTime * 10f);
        }
        Text heading = s.transform.Find("Text_Heading").GetComponent<Text>();
        heading.rectTransform.sizeDelta = secondaryHeadingSize;
        heading.rectTransform.anchoredPosition = secondaryHeadingPos;
        heading.color = unSelectedSpriteHeadingColor;
        RectTransform levelImage = s.transform.Find("Image_Level").GetComponent<RectTransform>();
        levelImage.sizeDelta = secondaryImageSize;
        levelImage.anchoredPosition = secondaryImagePos;
        Image levelDescImage = s.transform.Find("Level_Desc_IMG").GetComponent<Image>();
        levelDescImage.rectTransform.sizeDelta = secondaryDescImageSize;
        levelDescImage.rectTransform.anchoredPosition = secondaryDescImagePos;
        levelDescImage.color = unSelectedSpriteHeadingColor;
        levelDescImage.transform.GetChild(0).GetComponent<Text>().color = unSelectedSpriteDescColor;
    }
    /// <summary>
    /// Shares l1YPos with the left side, so both neighbours sit at the same height.
    /// </summary>
    void ApplyRightSecondaryDataTo(RectTransform s, bool smooth)
    {
        if(smooth == false){
            s.anchoredPosition = new Vector3(r1XPos, l1YPos, 0f);
            s.sizeDelta = secondarySize;
            s.GetComponent<Image>().sprite = unSelectedLevelSprite;
        }
        else{
            s.anchoredPosition = Vector3.Lerp(s.anchoredPosition, new Vector3(r1XPos, l1YPos, 0), Time.deltaTime * 10f);
            s.GetComponent<Image>().sprite = unSelectedLevelSprite;
            s.sizeDelta = Vector2.Lerp(s.sizeDelta, secondarySize, Time.deltaTime * 10f);
        }
        Text heading = s.transform.Find("Text_Heading").GetComponent<Text>();
        heading.rectTransform.sizeDelta = secondaryHeadingSize;
        heading.rectTransform.anchoredPosition = secondaryHeadingPos;
        heading.color = unSelectedSpriteHeadingColor;
        RectTransform levelImage = s.transform.Find("Image_Level").GetComponent<RectTransform>();
        levelImage.sizeDelta = secondaryImageSize;
        levelImage.anchoredPosition = secondaryImagePos;
        Image levelDescImage = s.transform.Find("Level_Desc_IMG").GetComponent<Image>();
        levelDescImage.rectTransform.sizeDelta = secondaryDescImageSize;
        levelDescImage.rectTransform.anchoredPosition = secondaryDescImagePos;
        levelDescImage.color = unSelectedSpriteHeadingColor;
        levelDescImage.transform.GetChild(0).GetComponent<Text>().color = unSelectedSpriteDescColor;
    }
    /// <summary>
    /// Two steps to the left. It uses tertiary sizes and l2YPos, which the right tertiary slot and
    /// both park slots also use.
    /// </summary>
    void ApplyLeftTertiaryDataTo(RectTransform s, bool smooth)
    {
        if(smooth == false){
            s.anchoredPosition = new Vector3(l2XPos, l2YPos, 0f);
            s.sizeDelta = tertiarySize;
            s.GetComponent<Image>().sprite = unSelectedLevelSprite;
        }
        else{
            s.anchoredPosition = Vector3.Lerp(s.anchoredPosition, new Vector3(l2XPos, l2YPos, 0), Time.deltaTime * 10f);
            s.GetComponent<Image>().sprite = unSelectedLevelSprite;
            s.sizeDelta = Vector2.Lerp(s.sizeDelta, tertiarySize, Time.deltaTime * 10f);
        }
        Text heading = s.transform.Find("Text_Heading").GetComponent<Text>();
        heading.rectTransform.sizeDelta = tertiaryHeadingSize;
        heading.rectTransform.anchoredPosition = tertiaryHeadingPos;
        heading.color = unSelectedSpriteHeadingColor;
        RectTransform levelImage = s.transform.Find("Image_Level").GetComponent<RectTransform>();
        levelImage.sizeDelta = tertiaryImageSize;
        levelImage.anchoredPosition = tertiaryImagePos;
        Image levelDescImage = s.transform.Find("Level_Desc_IMG").GetComponent<Image>();
        levelDescImage.rectTransform.sizeDelta = tertiaryDescImageSize;
        levelDescImage.rectTransform.anchoredPosition = tertiaryDescImagePos;
        levelDescImage.color = unSelectedSpriteHeadingColor;
        levelDescImage.transform.GetChild(0).GetComponent<Text>().color = unSelectedSpriteDescColor;
    }
    void ApplyRightTertiaryDataTo(RectTransform s, bool smooth)
    {
        if(smooth == false){
            s.anchoredPosition = new Vector3(r2XPos, l2YPos, 0f);
            s.sizeDelta = tertiarySize;
            s.GetComponent<Image>().sprite = unSelectedLevelSprite;
        }
        else{
            s.anchoredPosition = Vector3.Lerp(s.anchoredPosition, new Vector3(r2XPos, l2YPos, 0), Time.deltaTime * 10f);
            s.GetComponent<Image>().sprite = unSelectedLevelSprite;
            s.sizeDelta = Vector2.Lerp(s.sizeDelta, tertiarySize, Time.deltaTime * 10f);
        }
        Text heading = s.transform.Find("Text_Heading").GetComponent<Text>();
        heading.rectTransform.sizeDelta = tertiaryHeadingSize;
        heading.rectTransform.anchoredPosition = tertiaryHeadingPos;
        heading.color = unSelectedSpriteHeadingColor;
        RectTransform levelImage = s.transform.Find("Image_Level").GetComponent<RectTransform>();
        levelImage.sizeDelta = tertiaryImageSize;
        levelImage.anchoredPosition = tertiaryImagePos;
        Image levelDescImage = s.transform.Find("Level_Desc_IMG").GetComponent<Image>();
        levelDescImage.rectTransform.sizeDelta = tertiaryDescImageSize;
        levelDescImage.rectTransform.anchoredPosition = tertiaryDescImagePos;
        levelDescImage.color = unSelectedSpriteHeadingColor;
        levelDescImage.transform.GetChild(0).GetComponent<Text>().color = unSelectedSpriteDescColor;
    }
    /// <summary>
    /// Park slot for cards three or more steps to the left. It looks the same as tertiary and
    /// differs only in using l3XPos.
    /// </summary>
    void ApplyLeftInfiniteDataTo(RectTransform s, bool smooth)
    {
        if(smooth == false){
            s.anchoredPosition = new Vector3(l3XPos, l2YPos, 0f);
            s.sizeDelta = tertiarySize;
            s.GetComponent<Image>().sprite = unSelectedLevelSprite;
        }
        else{
            s.anchoredPosition = Vector3.Lerp(s.anchoredPosition, new Vector3(l3XPos, l2YPos, 0), Time.deltaTime * 10f);
            s.GetComponent<Image>().sprite = unSelectedLevelSprite;
            s.sizeDelta = Vector2.Lerp(s.sizeDelta, tertiarySize, Time.deltaTime * 10f);
        }
        Text heading = s.transform.Find("Text_Heading").GetComponent<Text>();
        heading.rectTransform.sizeDelta = tertiaryHeadingSize;
        heading.rectTransform.anchoredPosition = tertiaryHeadingPos;
        heading.color = unSelectedSpriteHeadingColor;
        RectTransform levelImage = s.transform.Find("Image_Level").GetComponent<RectTransform>();
        levelImage.sizeDelta = tertiaryImageSize;
        levelImage.anchoredPosition = tertiaryImagePos;
        Image levelDescImage = s.transform.Find("Level_Desc_IMG").GetComponent<Image>();
        levelDescImage.rectTransform.sizeDelta = tertiaryDescImageSize;
        levelDescImage.rectTransform.anchoredPosition = tertiaryDescImagePos;
        levelDescImage.color = unSelectedSpriteHeadingColor;
        levelDescImage.transform.GetChild(0).GetComponent<Text>().color = unSelectedSpriteDescColor;
    }
    /// <summary>
    /// Mirror of the left park slot, placed at r3XPos.
    /// </summary>
    void ApplyRightInfiniteDataTo(RectTransform s, bool smooth)
    {
        if(smooth == false){
            s.anchoredPosition = new Vector3(r3XPos, l2YPos, 0f);
            s.sizeDelta = tertiarySize;
            s.GetComponent<Image>().sprite = unSelectedLevelSprite;
        }
        else{
            s.anchoredPosition = Vector3.Lerp(s.anchoredPosition, new Vector3(r3XPos, l2YPos, 0), Time.deltaTime * 10f);
            s.GetComponent<Image>().sprite = unSelectedLevelSprite;
            s.sizeDelta = Vector2.Lerp(s.sizeDelta, tertiarySize, Time.deltaTime * 10f);
        }
        Text heading = s.transform.Find("Text_Heading").GetComponent<Text>();
        heading.rectTransform.sizeDelta = tertiaryHeadingSize;
        heading.rectTransform.anchoredPosition = tertiaryHeadingPos;
        heading.color = unSelectedSpriteHeadingColor;
        RectTransform levelImage = s.transform.Find("Image_Level").GetComponent<RectTransform>();
        levelImage.sizeDelta = tertiaryImageSize;
        levelImage.anchoredPosition = tertiaryImagePos;
        Image levelDescImage = s.transform.Find("Level_Desc_IMG").GetComponent<Image>();
        levelDescImage.rectTransform.sizeDelta = tertiaryDescImageSize;
        levelDescImage.rectTransform.anchoredPosition = tertiaryDescImagePos;
        levelDescImage.color = unSelectedSpriteHeadingColor;
        levelDescImage.transform.GetChild(0).GetComponent<Text>().color = unSelectedSpriteDescColor;
    }

    /// <summary>
    /// Child layout for each tier, applied to a card's heading, level image and description panel.
    /// The tertiary values cover both the l2/r2 slots and the park slots.
    /// </summary>
    [Header("Details Filling Sizes")]
    public Vector2 tertiaryHeadingSize,
        secondaryHeadingSize,
        primaryHeadingSize;
    public Vector2 tertiaryHeadingPos;
    public Vector2 secondaryHeadingPos;
    public Vector2 primaryHeadingPos;
    public Vector2 tertiaryImageSize;
    public Vector2 secondaryImageSize;
    public Vector2 primaryImageSize;
    public Vector2 tertiaryImagePos;
    public Vector2 secondaryImagePos;
    public Vector2 primaryImagePos;
    public Vector2 tertiaryDescImageSize;
    public Vector2 secondaryDescImageSize;
    public Vector2 primaryDescImageSize;
    public Vector2 tertiaryDescImagePos;
    public Vector2 secondaryDescImagePos;
    public Vector2 primaryDescImagePos;
    /// <summary>
    /// The selected colours apply only to the centre card; every other tier uses the unselected
    /// pair.
    /// </summary>
    public Color selectedSpriteHeadingColor;
    public Color unSelectedSpriteHeadingColor;
    public Color selectedSpriteDescColor;
    public Color unSelectedSpriteDescColor;
}
