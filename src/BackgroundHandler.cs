/*
 * Builds and recycles the scrolling building backdrop as a chain of wall tiles. Init reads the
 * level's tile type, loads that type's sprites and banner materials once, then lays an opening run
 * of tiles where each entry either forces a banner choice or leaves it to the random banner rules.
 * When a looping tile leaves the screen, OutsideScreen re-dresses it and moves it to the end of
 * the chain. After a random run of tiles it instead appends an End cap, a light in a random gap
 * and a Start cap, and in endless levels it may switch the tile type in between. Non-looping items
 * are removed instead of reused.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class BackgroundHandler : ScrollHandler
{
    /// <summary>
    /// Values index endTileBounds, are sent as the Balcony animator's State integer, and their
    /// names prefix sprite names, as in BeigeWall01.
    /// </summary>
    public enum TileTypes
    {
        Beige,
        Purple,
        Red
    }

    /// <summary>
    /// z position given to every tile, cap and light this handler spawns.
    /// </summary>
    const float BACKGROUND_DEPTH = 3.5f;

    int tileTypesLength;

    TileTypes tileType;
    /// <summary>
    /// Width of each type's End sprite, indexed by (int)TileTypes; sized for all types even when
    /// only one type's sprites are loaded.
    /// </summary>
    float[] endTileBounds = null;

    /// <summary>
    /// Filled by LoadPP; a banner kind that gets chosen needs a non-empty array, since
    /// Random.Range(0, 0) returns 0 and indexing an empty array throws.
    /// </summary>
    Material[] ProductPlacementSmallBanners;
    Material[] ProductPlacementNormalBanners;
    Material[] ProductPlacementBigBanners;

    /// <summary>
    /// Counts down once per recycled tile; OutsideScreen treats 0, -1 and -2 as the End cap, light
    /// and Start cap steps.
    /// </summary>
    int tileCounter;
    /// <summary>
    /// Scratch width overwritten by CreateTile and EmptyBackground and read by the call that places
    /// that piece, so it holds the width of the piece just built.
    /// </summary>
    float tileWidth;

    Dictionary<TileTypes, List<Sprite>> wallSprites = new Dictionary<TileTypes, List<Sprite>>();
    Dictionary<TileTypes, List<Sprite>> gallerySprites = new Dictionary<TileTypes, List<Sprite>>();
    Dictionary<TileTypes, Sprite> balconySprite = new Dictionary<TileTypes, Sprite>();

    /// <summary>
    /// SpawnBanner sets it to 3 on a big-banner tile and to 0 on every other tile; callers read it
    /// right after ChangeSprites.
    /// </summary>
    float tileOffset = 0;//Product placement offset

    /// <summary>
    /// bigBanner steps 2, 1, 0 over the tiles after a big banner is chosen; bannerOffset then skips
    /// one more tile.
    /// </summary>
    int bigBanner = 0;
    int bannerOffset = 0;
    /// <summary>
    /// Random gap width shared by the three cap steps: half goes before the light and half after
    /// it.
    /// </summary>
    float emptySpace = 0;

    /// <summary>
    /// Asset ids of the light objects; one is picked at random for each gap.
    /// </summary>
    readonly int[] lightObjects = new int[] { 4007, 4008, 4009 };

    public BackgroundHandler(ScrollController sController)
    {
        scrollController = sController;
        handlerType = ScrollItemType.Background;
    }

    public override void Init()
    {
        tileTypesLength = Enum.GetNames(typeof(TileTypes)).Length;

        tileCounter = MaxTiles();

        // Must be set before TileSprites, which in a non-endless level loads only this type.
        tileType = (TileTypes)GameController.Instance.CurrentLevel.GetItemType().backgroundType;

        TileSprites();
        SpawnBackground();
    }

    public override void Update()
    {
        if (!isActive)
            return;
    }

    public override void OutsideScreen(ScrollItem item)
    {
        if (item.scrollableObject != null && !item.scrollableObject.loop)
        {
            AssetLoaderSDL.Instance.RemoveAsset(item.gameObject, true);
            scrollController.RemoveScrollItem(handlerType, item);
            return;
        }

        // Each looping tile leaving the screen counts down once; the cap sequence spans three
        // calls, then a new random run starts.
        tileCounter--;

        if (tileCounter == 0)
        {
            emptySpace = UnityEngine.Random.Range(7.5f, 15f);
            // Arguments are evaluated left to right, so EmptyBackground() has already set
            // tileWidth to the End width: an End sprite 1.5 wide with emptySpace 10 gives 1.49 + 5
            // = 6.49.
            scrollController.AddScrollItemToEnd(this, EmptyBackground(), tileWidth + (emptySpace / 2f), 0);
        }
        else if (tileCounter == -1)
        {
            GameObject lightObject = AssetLoaderSDL.Instance.GetAsset(lightObjects[UnityEngine.Random.Range(0, lightObjects.Length)]);
            lightObject.transform.position = new Vector3(-4f, -1f, BACKGROUND_DEPTH);

            scrollController.AddScrollItemToEnd(this, lightObject, emptySpace / 2f);

            // TileType runs here so the Start cap placed on the next step already uses the new
            // type.
            TileType();
        }
        else if (tileCounter == -2)
        {
            // Passing emptySpace (above 0) selects the Start sprite and sets tileWidth to 0.825
            // before that width argument is read.
            scrollController.AddScrollItemToEnd(this, EmptyBackground(emptySpace), tileWidth);
            tileCounter = MaxTiles();
        }
        else
        {
            // ChangeSprites must run first: SpawnBanner inside it sets the tileOffset that
            // SetToEnd uses for this tile.
            ChangeSprites(item.gameObject, 0.5f, -1);
            scrollController.SetToEnd(handlerType, item, tileOffset);
        }
    }

    private void SpawnBackground()
    {
        int[] backgrounds = new int[] { };

        // Each array entry is the forceBanner value for one opening tile: 0 leaves all banners
        // off, 1 forces a random normal banner, -1 uses the random rules in SpawnBanner.
        if (GameController.Instance.GetAdsAway())
        {
            backgrounds = new int[]{
                0, 0, 1, 0, 0, -1, -1, -1//Normal small tiles
            };
        }
        else
        {
            backgrounds = new int[]{
                0, //Start
                0, 1, //Normal small tiles
                0, //Wall with banner
                0, -1, //Normal small tiles
                -1,//Wall with balcony
                -1, //Normal small tiles
                -1, -1, -1, //Normal small tiles
            }; //End
        }

        int tile = backgrounds[0];

        // The first tile goes through AddScrollItem and the rest are chained after it; CreateTile
        // runs before tileWidth is read, so each call passes that tile's own width.
        scrollController.AddScrollItem(this, CreateTile(0.5f, tile), tileWidth);

        for (int i = 1; i < backgrounds.Length; i++)
        {
            tile = backgrounds[i];
            GameObject tileObject = CreateTile(0.5f, tile);
            scrollController.AddScrollItemToEnd(this, tileObject, tileWidth, 0, tileOffset);
        }
    }

    private GameObject CreateTile(float randomValue = 0.5f, int forceBanner = -1)
    {
        GameObject tileObject = AssetLoaderSDL.Instance.GetAsset(4011);

        tileObject.transform.position = new Vector3(-4f, -1f, BACKGROUND_DEPTH);
        // Width of the first child's sprite, times the x scale, less 0.01: a sprite 4 wide at
        // scale 1 gives 3.99.
        tileWidth = tileObject.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite.bounds.size.x * tileObject.transform.localScale.x - 0.01f;

        ChangeSprites(tileObject, randomValue, forceBanner);

        return tileObject;
    }

    //Walls, gallery and banners
    private void ChangeSprites(GameObject item, float randomValue = 0.5f, int forceBanner = -1)
    {
        // Children are matched by name and any other child is left alone; sprites come from the
        // dictionaries for the current tileType, so TileSprites must have loaded that type.
        foreach (Transform child in item.transform)
        {
            SpriteRenderer sprRend = child.GetComponent<SpriteRenderer>();

            switch (child.name)
            {
                case "Balcony":
                    if (sprRend != null)
                    {
                        sprRend.sprite = balconySprite[tileType];

                        Animator animator = sprRend.transform.GetComponent<Animator>();

                        if (animator != null)
                        {
                            // State receives the type's enum index: Beige 0, Purple 1, Red 2.
                            animator.SetInteger("State", (int)tileType);

                            // Random.value lies in [0, 1], so the animator stays on with a chance
                            // of about randomValue; 0.5 gives even odds.
                            if (UnityEngine.Random.value >= randomValue)
                            {
                                animator.enabled = false;
                            }
                            else
                            {
                                animator.enabled = true;
                            }
                        }
                    }
                    break;
                case "Gallery":
                    if (sprRend != null)
                    {
                        sprRend.sprite = gallerySprites[tileType][UnityEngine.Random.Range(0, gallerySprites[tileType].Count - 1)];
                    }
                    break;
                case "Wall":
                    if (sprRend != null)
                    {
                        sprRend.sprite = wallSprites[tileType][UnityEngine.Random.Range(0, wallSprites[tileType].Count - 1)];
                    }
                    break;
                case "Banner":
                    SpawnBanner(child, forceBanner);
                    break;
            }
        }
    }

    private GameObject EmptyBackground(float emptySpace = 0)
    {
        Transform tileObject = AssetLoaderSDL.Instance.GetAsset(4010).transform;
        tileObject.position = new Vector3(-4f, -1f, BACKGROUND_DEPTH);

        SpriteRenderer rend = tileObject.Find("Pivot/Sprite").GetComponent<SpriteRenderer>();

        if (emptySpace > 0)
        {
            // The sprite name is the type name plus a suffix, such as PurpleStart.
            rend.sprite = SpriteLoader.GetSprite("Background", tileType + "Start");
            tileWidth = 0.825f;
        }
        else
        {
            rend.sprite = SpriteLoader.GetSprite("Background", tileType + "End");
            // The End piece's pivot moves 0.65 to the right, and its width is the End sprite width
            // measured in TileSprites, less 0.01.
            tileObject.Find("Pivot").localPosition = Vector3.right * 0.65f;
            tileWidth = endTileBounds[(int)tileType] - 0.01f;
        }

        return tileObject.gameObject;
    }

    private void SpawnBanner(Transform bannerTrans, int forceBanner = -1)
    {
        // Each call starts with all three banners hidden and no extra offset, so a recycled tile
        // never keeps its old banner.
        DisableAllBanners(bannerTrans);
        tileOffset = 0f;
        
        if (forceBanner != -1)
        {
            // Only 1 places a banner; 0 and any other value leave the tile bare.
            switch (forceBanner)
            {
                case 1:
                    int rnd = UnityEngine.Random.Range(0, ProductPlacementNormalBanners.Length);
                    SetBannerMaterial(bannerTrans, BannerTypes.Normal, ProductPlacementNormalBanners[rnd]);
                    break;
            }

            return;
        }

        // After a small or normal banner, bannerOffset leaves the next tile without one.
        if (bannerOffset > 0 && bigBanner == 0)
        {
            bannerOffset--;
        }
        else if (bigBanner == 0)
        {
            if (UnityEngine.Random.value >= 0.5f)
            {
                float rnd = UnityEngine.Random.value;
                // No banner is shown on this tile: bigBanner 2 makes the next tile carry it. At
                // least three tiles must remain before the End cap; otherwise a roll of 0.66 or
                // more falls through to a normal banner.
                if (rnd >= 0.66f && tileCounter >= 3)
                {
                    bigBanner = 2;
                }
                else if (rnd >= 0.33f)
                {
                    int banner = UnityEngine.Random.Range(0, ProductPlacementNormalBanners.Length);
                    SetBannerMaterial(bannerTrans, BannerTypes.Normal, ProductPlacementNormalBanners[banner]);
                }
                else
                {
                    int banner = UnityEngine.Random.Range(0, ProductPlacementSmallBanners.Length);
                    SetBannerMaterial(bannerTrans, BannerTypes.Small, ProductPlacementSmallBanners[banner]);
                }
                bannerOffset = 1;
            }
        }
        else if (bigBanner == 2)
        {
            int banner = UnityEngine.Random.Range(0, ProductPlacementBigBanners.Length);
            SetBannerMaterial(bannerTrans, BannerTypes.Big, ProductPlacementBigBanners[banner]);
            bigBanner--;
            tileOffset = 3f;//Adding this makes sure the next item spawns later
        }
        else
        {
            bigBanner--;
        }
    }

    public void TileType()
    {
        if (GameController.Instance.IsEndlessLevel())
            tileType = (TileTypes)UnityEngine.Random.Range(0, tileTypesLength);
    }

    private void TileSprites()
    {
        // Runs once per handler; later Init calls reuse the loaded dictionaries.
        if (wallSprites.Count != 0)
        {
            return;
        }

        int number = 1;
        Array tileTypes = Enum.GetValues(typeof(TileTypes));
        endTileBounds = new float[tileTypes.Length];

        if (!GameController.Instance.IsEndlessLevel())
        {
            // Non-endless levels load only the current type, while endTileBounds keeps its full
            // size.
            tileTypes = new TileTypes[1] { tileType };
        }

        for (int i = 0; i < tileTypes.Length; i++)
        {
            //Wall
            wallSprites.Add((TileTypes)tileTypes.GetValue(i), new List<Sprite>());
            gallerySprites.Add((TileTypes)tileTypes.GetValue(i), new List<Sprite>());

            balconySprite.Add((TileTypes)tileTypes.GetValue(i), SpriteLoader.GetSprite("Background", tileTypes.GetValue(i) + "Balcony01"));

            number = 1;
            // The do-while always loads sprite 01, then continues while the next name exists;
            // names are built as Wall0 plus the number, so a tenth sprite would have to be named
            // Wall010.
            do
            {
                Sprite wall = SpriteLoader.GetSprite("Background", tileTypes.GetValue(i) + "Wall0" + number);
                wallSprites[(TileTypes)tileTypes.GetValue(i)].Add(wall);
                number++;
            }
            while (SpriteLoader.SpriteExists("Background", tileTypes.GetValue(i) + "Wall0" + number));

            number = 1;
            do
            {
                Sprite gallery = SpriteLoader.GetSprite("Background", tileTypes.GetValue(i) + "Gallery0" + number);
                gallerySprites[(TileTypes)tileTypes.GetValue(i)].Add(gallery);
                number++;
            }
            while (SpriteLoader.SpriteExists("Background", tileTypes.GetValue(i) + "Gallery0" + number));

            endTileBounds[(int)tileTypes.GetValue(i)] = SpriteLoader.GetSprite("Background", tileTypes.GetValue(i) + "End").bounds.size.x;
        }

        LoadPP();
    }

    #region Load Product Placement textures

    private void LoadPP()
    {
        // Each folder feeds one BannerTypes kind: Terrace small, TerraceHigh normal, TerraceLong
        // big.
        ProductPlacementSmallBanners = UnityEngine.Resources.LoadAll<Material>("Materials/ProductPlacement/Terrace");
        ProductPlacementNormalBanners = UnityEngine.Resources.LoadAll<Material>("Materials/ProductPlacement/TerraceHigh");
        ProductPlacementBigBanners = UnityEngine.Resources.LoadAll<Material>("Materials/ProductPlacement/TerraceLong");
    }

    private void SetBannerMaterial(Transform trans, BannerTypes bannerType, Material mat)
    {
        Transform BannerTransform = null;

        switch (bannerType)
        {
            case BannerTypes.Small:
                BannerTransform = trans.Find("Terrace/Banner");
                break;
            case BannerTypes.Normal:
                BannerTransform = trans.Find("TerraceHigh/Banner");
                break;
            case BannerTypes.Big:
                BannerTransform = trans.Find("TerraceLong/Banner");
                break;
        }
        // The chosen banner child is shown and its GEO mesh gets the material through
        // sharedMaterial.
        BannerTransform.gameObject.SetActive(true);
        BannerTransform.Find("GEO").GetComponent<SkinnedMeshRenderer>().sharedMaterial = mat;
    }

    private void DisableAllBanners(Transform trans)
    {
        trans.Find("Terrace/Banner").gameObject.SetActive(false);
        trans.Find("TerraceHigh/Banner").gameObject.SetActive(false);
        trans.Find("TerraceLong/Banner").gameObject.SetActive(false);
    }

    enum BannerTypes
    {
        Small,
        Normal,
        Big
    }

    #endregion Product placement end

    public int MaxTiles()
    {
        // Integer Random.Range excludes the upper bound, so a run is 15 to 29 tiles.
        return UnityEngine.Random.Range(15, 30);
    }
}
