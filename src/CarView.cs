/*
 * Holds the car being edited or driven. LoadCar rebuilds the body sprite from raw pixel data,
 * swaps each wheel's sprite and collider radius from a prefab, and spawns each saved upgrade under
 * the Upgrades child. The upgrades list of models and the dragableUpgrades list of scene
 * components stay index-aligned: AddUpgrade appends to both and RemoveUpgrade removes the same
 * index from both. Awake must run before LoadCar, since it creates dragableUpgrades and captures
 * the texture whose size the loaded data must fit.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class CarView : MonoBehaviour
{
    public bool isFree;
    public float anchorY;
    public string frontWheelKey;
    public string rearWheelKey;
    [HideInInspector]
    public string carKey;
    [HideInInspector]
    public Texture2D mainTexture;
    [HideInInspector]
    public List<UpgradeModel> upgrades;
    [HideInInspector]
    public List<DragableUpgrade> dragableUpgrades;

    /// <summary>
    /// Set to the last CarView whose Awake ran; other code reaches the car through it.
    /// </summary>
    public static CarView instance;

    void Awake()
    {
        instance = this;
        dragableUpgrades = new List<DragableUpgrade>();
        // Only this texture's width and height matter later: LoadCar allocates its replacement at
        // the same size.
        mainTexture = GetComponent<SpriteRenderer>().sprite.texture;
    }

    public void LoadCar(CarModel carModel)
    {
        //main texture
        Texture2D loadedMainTexture = new Texture2D(mainTexture.width, mainTexture.height, TextureFormat.RGBA32, false);
        loadedMainTexture.LoadRawTextureData(carModel.mainTextureRawData);
        // Apply uploads the loaded pixels to the GPU; without it the new pixels are not used for
        // rendering.
        loadedMainTexture.Apply();
        mainTexture = loadedMainTexture;
        mainTexture.wrapMode = TextureWrapMode.Clamp;

        // Pivot at the centre, 100 pixels per world unit.
        Sprite mainCarSprite = Sprite.Create(mainTexture, new Rect(0f, 0f, mainTexture.width, mainTexture.height), new Vector2(0.5f, 0.5f), 100f);
        GetComponent<SpriteRenderer>().sprite = mainCarSprite;

        //front wheel
        frontWheelKey = carModel.frontWheelKey;
        var frontWheelPrefab = ResourcesManager.GetWheelPrefab(frontWheelKey);
        Sprite frontWheelSprite = frontWheelPrefab.GetComponent<SpriteRenderer>().sprite;
        Transform frontWheelTransform = transform.Find("FrontWheel");
        frontWheelTransform.GetComponent<SpriteRenderer>().sprite = frontWheelSprite;
        // Copying the prefab's radius keeps the physics wheel the same size as its new sprite.
        frontWheelTransform.GetComponent<CircleCollider2D>().radius = frontWheelPrefab.GetComponent<CircleCollider2D>().radius;

        // Turns on the motor of every wheel joint on the car root; the motor values themselves are
        // set elsewhere.
        WheelJoint2D[] wheelJoints = transform.GetComponents<WheelJoint2D>();
        foreach (WheelJoint2D wheelJoint in wheelJoints)
        {
            wheelJoint.useMotor = true;
        }

        //rear wheel
        rearWheelKey = carModel.rearWheelKey;
        var rearWheelPrefab = ResourcesManager.GetWheelPrefab(rearWheelKey);
        Sprite rearWheelSprite = rearWheelPrefab.GetComponent<SpriteRenderer>().sprite;
        Transform rearWheelTransform = transform.Find("RearWheel");
        rearWheelTransform.GetComponent<SpriteRenderer>().sprite = rearWheelSprite;
        rearWheelTransform.GetComponent<CircleCollider2D>().radius = rearWheelPrefab.GetComponent<CircleCollider2D>().radius;

        //upgrades
        upgrades = carModel.upgrades;
        var count = upgrades.Count;
        for (var i = 0; i < count; i++)
        {
            UpgradeModel upgrade = upgrades[i];
            Vector3 upgradePosition = ConvertCustomVector3ToVector3(upgrade.position);
            var prefab = ResourcesManager.GetUpgradePrefab(upgrade.type, upgrade.key);
            var newUpgrade = Instantiate(prefab, upgradePosition, Quaternion.identity);
            newUpgrade.layer = LayerMask.NameToLayer("Cars");
            newUpgrade.transform.SetParent(transform.Find("Upgrades"));
            // The stored position is a local offset under the Upgrades child, so this assignment
            // after parenting places the upgrade; the world position given to Instantiate is
            // overwritten.
            newUpgrade.transform.localPosition = upgradePosition;
            DragableUpgrade dragableUpgrade = newUpgrade.GetComponent<DragableUpgrade>();
            dragableUpgrade.isFromCar = true;
            // Appended in the same order as upgrades, keeping both lists index-aligned.
            dragableUpgrades.Add(dragableUpgrade);

            // Upgrades whose key starts with 'B' are jointed to the car body so they move with it.
            if (upgrade.key[0] == 'B')
            {
                newUpgrade.transform.Find("CarConnect").GetComponent<FixedJoint2D>().connectedBody = GetComponent<Rigidbody2D>();
            }

            // In the City scene upgrades lose their circle colliders.
            if (ScenesManager.instance.currentSceneName.Equals("City"))
            {
                Destroy(newUpgrade.GetComponent<CircleCollider2D>());
            }
        }

        // With auto-configuration off, each fixed joint keeps its current connected anchor, so the
        // joints hold the pieces where they are.
        if (ScenesManager.instance.currentSceneName.Equals("City"))
        {
            FixedJoint2D[] allFixedJoints = transform.GetComponentsInChildren<FixedJoint2D>();
            for (int i = 0, jointsCount = allFixedJoints.Length; i < jointsCount; i++)
            {
                allFixedJoints[i].autoConfigureConnectedAnchor = false;
            }
        }
    }

    /// <summary>
    /// Only the stored keys change; wheel sprites and colliders are set in LoadCar, not here.
    /// </summary>
    public void ChangeWheel(string wheelKey, WheelPosition wheelPosition)
    {
        if (wheelPosition == WheelPosition.Front)
        {
            frontWheelKey = wheelKey;
        }
        else if (wheelPosition == WheelPosition.Rear)
        {
            rearWheelKey = wheelKey;
        }
    }

    /// <summary>
    /// Records a dropped upgrade by its local position with z forced to 0, adding its model and its
    /// component at matching indices.
    /// </summary>
    public void AddUpgrade(DragableUpgrade upgrade)
    {
        UpgradeModel upgradeModel = new UpgradeModel();
        upgradeModel.key = upgrade.key;
        upgradeModel.type = upgrade.type;
        Vector3 upgradePosition = upgrade.transform.localPosition;
        upgradeModel.position = ConvertVector3ToCustomVector3(new Vector3(upgradePosition.x, upgradePosition.y, 0f));
        upgrades.Add(upgradeModel);

        dragableUpgrades.Add(upgrade.GetComponent<DragableUpgrade>());
    }

    /// <summary>
    /// Toggles hit-testing of every placed upgrade at once.
    /// </summary>
    public void SetEnabledUpgradesColliders(bool value)
    {
        for (int i = 0, count = dragableUpgrades.Count; i < count; i++)
        {
            dragableUpgrades[i].GetComponent<Collider2D>().enabled = value;
        }
    }

    public void RemoveUpgrade(string upgradeKey)
    {
        // Removes only the first model with this key and the component at the same index, relying
        // on the two lists staying aligned.
        var model = upgrades.FirstOrDefault(x => x.key == upgradeKey);
        if (model.key != null)
        {
            var index = upgrades.IndexOf(model);
            dragableUpgrades.RemoveAt(index);
            upgrades.RemoveAt(index);
        }
    }

    public void EnablePhysics()
    {
        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        transform.Find("RearWheel").GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        transform.Find("FrontWheel").GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
    }

    /// <summary>
    /// Static bodies ignore forces, so the car and both wheels stay fixed until EnablePhysics makes
    /// them Dynamic again.
    /// </summary>
    public void DisablePhysics()
    {
        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        transform.Find("RearWheel").GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        transform.Find("FrontWheel").GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
    }

    Vector3 ConvertCustomVector3ToVector3(CustomVector3 customVector3)
    {
        return new Vector3(customVector3.x, customVector3.y, customVector3.z);
    }

    CustomVector3 ConvertVector3ToCustomVector3(Vector3 vector3)
    {
        return new CustomVector3
        {
            x = vector3.x,
            y = vector3.y,
            z = vector3.z
        };
    }
    
    /// <summary>
    /// Replaces each wheel's circle collider with a fresh one while carrying over its shared
    /// physics material. Destroy takes effect at the end of the frame, so old and new colliders
    /// coexist until then.
    /// </summary>
    public void ResetColliders()
    {
        var rearObj = transform.Find("RearWheel").gameObject;
        var collider = rearObj.GetComponent<CircleCollider2D>();
        var material = collider.sharedMaterial;
        Destroy(collider);
        var newCollider = rearObj.AddComponent<CircleCollider2D>();
        newCollider.sharedMaterial = material;

        var frontObj = transform.Find("FrontWheel").gameObject;
        collider = frontObj.GetComponent<CircleCollider2D>();
        material = collider.sharedMaterial;
        Destroy(collider);
        newCollider = frontObj.AddComponent<CircleCollider2D>();
        newCollider.sharedMaterial = material;
    }
}
