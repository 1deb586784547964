/*
 * Unity scene helpers for tearing down, sizing, placing and building game objects. Image objects
 * are sized from the pixel width and height of their material's main texture and are positioned so
 * that a chosen pixel lands on a parent's origin or a world point. Several setters briefly
 * unparent a transform so that the scale they write becomes its world scale, then reparent it.
 * Sphere collider radii are converted between world meters and local units using the rounded
 * largest axis of the lossy scale. Instances come only from CreateInstance.
 */
using System;
using UnityEngine;

//////////////////////////////////////////////////////////////////////

public class ToolBuilder
{
    //////////////////////////////////////////////////////////////////////
    
    private ToolBuilder()
    {
    }


    public static ToolBuilder CreateInstance()
    {
        return new ToolBuilder();
    }

    //////////////////////////////////////////////////////////////////////

    public void DetachAndDestroyGo(GameObject gameObject)
    {
        // Destroy takes effect later, not at once, so detaching first makes the parent's
        // childCount and GetChild stop seeing the object right away.
        gameObject.transform.SetParent(null);
        UnityEngine.Object.Destroy(gameObject);
    }

    public void DetachAndDestroyGo(ref GameObject gameObject)
    {
        DetachAndDestroyGo(gameObject);
        // Setting the caller's variable to null keeps it from holding a reference to the destroyed
        // object.
        gameObject = null;
    }

    public void DetachAndDestroyGo<T>(ref T monoBehaviour) where T: MonoBehaviour
    {
        // Destroys the whole game object the behaviour sits on, not just the component.
        DetachAndDestroyGo(monoBehaviour.gameObject);
        monoBehaviour = null;
    }


    public void DetachAndDestroyGo(Transform transform)
    {
        transform.SetParent(null);
        UnityEngine.Object.Destroy(transform.gameObject);
    }

    public void DetachAndDestroyGo(ref Transform transform)
    {
        DetachAndDestroyGo(transform);
        transform = null;
    }

    //////////////////////////////////////////////////////////////////////

    public string GetColliderDebugNameInQuotes(Collider collider)
    {
        return "[name=" + collider.name + " layer=" + LayerMask.LayerToName(collider.gameObject.layer) + "]";
    }

    //////////////////////////////////////////////////////////////////////

    public Vector2 GetImageSize(Transform transformWithImage)
    {
        // The size is in texture pixels of the material's main texture, not in world units.
        return GetImageSize(transformWithImage.renderer);
    }

    public Vector2 GetImageSize(Renderer renderer)
    {
        if (renderer == null) {
            throw new ArgumentNullException("renderer");
        }
        
        Texture mainTexture = renderer.material.mainTexture;
        return new Vector2(mainTexture.width, mainTexture.height);
    }

    //attachPoint: image point which must be attached to be parent point
    public Vector3 GetWorldPoint(Transform transformWithImage, Vector3 attachPointScrn)
    {
        Vector2 size = GetImageSize(transformWithImage);
    
        Vector2 unit = new Vector2(1.0f / size.x, 1.0f / size.y);
        // Treats the image as a quad spanning -0.5 to 0.5 locally, with pixel rows counted
        // downward from the top, and maps a pixel, truncated to an int, to its center. Example: a
        // 4x2 image and pixel (1, 0) give unit (0.25, 0.5), x = -0.5 + 0.25 * 1.5 = -0.125 and y =
        // 0.5 - 0.5 * 0.5 = 0.25.
        Vector3 localPoint = new Vector3(-0.5f + unit.x * ((int)attachPointScrn.x + 0.5f), 0.5f - unit.y * ((int)attachPointScrn.y + 0.5f), 0);
        Vector3 result = transformWithImage.TransformPoint(localPoint);
        // The z of the attach point is added after the transform, so it is a world offset that is
        // neither scaled nor rotated.
        result.z += attachPointScrn.z;
        
        return result;
    }

    //attachPoint: image point which must be attached to be parent point
    public Transform CreateAttachParent(Transform transformWithImage, Vector2 attachPoint, float scaleFactor, string parentName)
    {
        var parentTransform = new GameObject(parentName).transform;
        // The new parent starts at the world origin, and assigning it keeps the image's world pose
        // until the lines below overwrite it.
        transformWithImage.parent = parentTransform;

        Vector2 size = GetImageSize(transformWithImage) * 0.5f;
        // Coordinates are in pixels. Example: a 4x2 image and attach point (1, 0) give half size
        // (2, 1), x = 2 - 0.5 - 1 = 0.5 and y = -1 + 0.5 + 0 = -0.5; with the quad scaled to 4x2,
        // that pixel's center (-0.5, 0.5) then sits on the parent's origin.
        transformWithImage.localPosition = new Vector3(size.x - 0.5f - (int)attachPoint.x, -size.y + 0.5f + (int)attachPoint.y, 0);
        transformWithImage.localRotation = Quaternion.identity;
    
        // Scaling the parent after positioning scales the whole image about the attach point.
        parentTransform.localScale = Vector3.one * scaleFactor;
    
        return parentTransform;
    }

    public Vector2 GetOriginalTextureSize(Transform transformWithImage)
    {
        Renderer renderer = transformWithImage.renderer;
        if (renderer != null) {
            Texture mainTexture = renderer.material.mainTexture;
            return new Vector2(mainTexture.width, mainTexture.height);
        } else {
            // Unlike GetImageSize, a missing renderer logs an error and yields Vector2.zero
            // instead of throwing.
            Debug.LogError("Transform '" + transformWithImage.name + "' doesn't have image");
        }
        
        return Vector2.zero;
    }

    public void SetTextureSize(Transform transformWithImage, Vector2 size)
    {
        // Converting a Vector2 to a Vector3 leaves z at 0, so z is set to 1 before the call.
        Vector3 scale = size;
        scale.z = 1;
        SetTextureSize(transformWithImage, scale);
    }

    public void SetTextureSize(Transform transformWithImage, Vector3 size)
    {
        Renderer renderer = transformWithImage.renderer;
        
        if (renderer == null) {
            Debug.LogError("Transform '" + transformWithImage.name + "' doesn't have image");
        }
        
        // temp change parent because another transform parent transformations are denied childrens which calculate lossyScale
        Transform parentTransform = transformWithImage.parent;
        // With no parent, localScale is the world scale; on reparenting, Unity keeps the world
        // scale and adjusts localScale for the parent's scale.
        transformWithImage.parent = null;
        transformWithImage.localScale = size;
        transformWithImage.parent = parentTransform;
    }

    //////////////////////////////////////////////////////////////////////
    
    public void AttachChild(Transform parentTransform, Transform childTransform, Vector3 localPosition = new Vector3(), Quaternion localRotation = new Quaternion())
    {
        if (parentTransform == null) {
            throw new ArgumentNullException("parentTransform");
        } else if (childTransform == null) {
            throw new ArgumentNullException("childTransform");
        }

        // SetParent keeps the world pose, and the two lines after it replace it with the given
        // local pose.
        childTransform.SetParent(parentTransform);
        childTransform.localPosition = localPosition;
        childTransform.localRotation = localRotation;
    }

    public SphereCollider AddSphereCollider(GameObject gameObject)
    {
        // The duplicate check runs only when Constants.DEBUG is set; otherwise a second
        // SphereCollider is added.
        if (Constants.DEBUG && gameObject.GetComponent<SphereCollider>() != null) {
            throw new Exception(gameObject.name + " already contains SphereCollider");
        }

        return gameObject.AddComponent<SphereCollider>();
    }

    public SphereCollider AddTriggerSphereCollider(GameObject gameObject)
    {
        SphereCollider sphereCollider = this.AddSphereCollider(gameObject);
        sphereCollider.isTrigger = true;

        return sphereCollider;
    }

    public Rigidbody AddRigidbody(GameObject gameObject)
    {
        if (Constants.DEBUG && gameObject.GetComponent<Rigidbody>() != null) {
            throw new Exception(gameObject.name + " already contains Rigidbody");
        }
                
        Rigidbody rigidbody = gameObject.AddComponent<Rigidbody>();
        // No gravity, and the body's height and rotation about X stay fixed, whatever forces act
        // on it.
        rigidbody.useGravity = false;
        rigidbody.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationX;
        
        return rigidbody;
    }

    public Rigidbody AddKinematicRigidbody(GameObject gameObject)
    {
        Rigidbody rigidbody = this.AddRigidbody(gameObject);
        // A kinematic body keeps the same gravity and constraint settings set by AddRigidbody.
        rigidbody.isKinematic = true;
        
        return rigidbody;
    }

    public Vector2 GetPlaneSize(Transform transform)
    {
        Transform parentTransform = transform.parent;
        // Unparenting makes localScale read as world scale; the Vector3 to Vector2 conversion
        // drops z.
        transform.parent = null;
        Vector3 localScale = transform.localScale;
        transform.parent = parentTransform;

        return localScale;
    }

    public void SetPlaneSize(Transform transform, Vector3 size)
    {
        Transform parentTransform = transform.parent;
        transform.parent = null;
        transform.localScale = size;
        transform.parent = parentTransform;
    }

    public void SetPlaneSize(Transform transform, Vector2 size)
    {
        Transform parentTransform = transform.parent;
        transform.parent = null;
        transform.localScale = new Vector3(size.x, size.y, 1);
        transform.parent = parentTransform;
    }

    public Vector2 GetMaxImageSize(Transform rootTransform)
    {
        var max = Vector2.zero;

        var renderers = rootTransform.GetComponentsInChildren<Renderer>();
        for (var i = 0; i < renderers.Length; i++) {
            var size = GetImageSize(renderers[i].transform);
            // A size replaces the current maximum only if it is larger on both axes. Example: (10,
            // 5) and then (8, 20) keeps (10, 5), because 8 is less than 10.
            if (size.x > max.x && size.y > max.y) {
                max = size;
            }
        }

        return max;
    }

    public int GetChildrenIndex(Transform childrenTransform)
    {
        if (childrenTransform == null) {
            LogUtils.Wtf(null);
        }
        
        Transform parentTransform = childrenTransform.parent;
        
        if (parentTransform == null) {
            LogUtils.Wtf(null);
        }
        
        // A linear scan of the parent's children; a child not found among them throws an Exception
        // carrying its name.
        for (int i = 0; i < parentTransform.childCount; i++) {
            if (parentTransform.GetChild(i) == childrenTransform) {
                return i;
            }
        }
        
        throw new Exception(childrenTransform.name);
    }

    public float GetRadius(SphereCollider sphereCollider)
    {
        if (sphereCollider == null) {
            throw new ArgumentNullException("sphereCollider");
        }

        Transform transform = sphereCollider.transform;
        Vector3 lossyScale = transform.lossyScale;
        // The largest lossy scale axis is rounded to an int and multiplied by the local radius.
        // Example: lossyScale (2, 2, 3) and radius 0.5 give 0.5 * 3 = 1.5 meters.
        float maxAxis = Mathf.Max(new float[] { lossyScale.x, lossyScale.y, lossyScale.z });
        
        int intMaxAxis = Mathf.RoundToInt(maxAxis);

        float value = sphereCollider.radius * intMaxAxis;

        return value;
    }

    // sphere trigger with radius = 1.0 in unit scene
    // radius parameter - meters
    public void SetRadius(SphereCollider sphereCollider, float radius)
    {
        if (sphereCollider == null) {
            throw new ArgumentNullException("sphereCollider");
        }

        if (radius <= 0.0f) {
            throw new Exception("radius value ('" + radius + "') must be greater than zero");
        }

        Transform transform = sphereCollider.transform;
        Vector3 lossyScale = transform.lossyScale;
        float maxAxis = Mathf.Max(new float[] { lossyScale.x, lossyScale.y, lossyScale.z });
        
        // need float to int conversion check
        int intMaxAxis = Mathf.RoundToInt(maxAxis);
        if (Constants.DEBUG) {
            // In debug builds, a largest axis more than 0.001 away from a whole number throws, so
            // the division below uses the true scale.
            if (Math.Abs(intMaxAxis - maxAxis) > 0.001f) {
                throw new Exception(maxAxis + " " + intMaxAxis);
            }
        }
        
        // The inverse of GetRadius. Example: 3 meters at a largest scale of 2 stores a local
        // radius of 1.5.
        sphereCollider.radius = radius / intMaxAxis;
    }

    //////////////////////////////////////////////////////////////////////

    public GameObject CreateGameObject(GameObject prefab, Vector3 position = new Vector3(), Quaternion rotation = new Quaternion())
    {
        if (prefab == null) {
            throw new ArgumentNullException("prefab");
        }

        return UnityEngine.Object.Instantiate(prefab, position, rotation) as GameObject;
    }

    public T CreateGameObject<T>(string name = null) where T: Component
    {
        // A null or empty name falls back to the component type's name.
        GameObject gameObject = (string.IsNullOrEmpty(name) ? new GameObject(typeof(T).Name) : new GameObject(name));

        return gameObject.AddComponent<T>();
    }

    public T CreateGameObject<T>(GameObject prefab, Vector3 position = new Vector3(), Quaternion rotation = new Quaternion()) where T: Component
    {
        // Always adds a new T component, even if the prefab copy already carries one; prefab is
        // not checked for null here.
        GameObject gameObject = UnityEngine.Object.Instantiate(prefab, position, rotation) as GameObject;
        
        return gameObject.AddComponent<T>();
    }

    public GameObject CreateGameObject()
    {
        return new GameObject();
    }

    public GameObject CreateGameObject(string name)
    {
        return new GameObject(name);
    }

    public GameObject CreateGameObject(string name, params Type[] componentTypes)
    {
        return new GameObject(name, componentTypes);
    }

    public T CreateChild<T>(Transform parentTransform) where T: Component
    {
        return InnerCreateChild<T>(parentTransform);
    }

    public GameObject CreateChild(Transform parentTransform, string name = null)
    {
        return InnerCreateChild(parentTransform, name);
    }

    public GameObject CreateChild(Transform parentTransform, GameObject prefab)
    {
        // The copy is created at the parent's pose, and AttachChild then resets its local position
        // to zero.
        var gameObject = UnityEngine.Object.Instantiate(prefab, parentTransform.position, parentTransform.rotation) as GameObject;
        AttachChild(parentTransform, gameObject.transform);

        return gameObject;
    }

    public GameObject CreateChild(Transform parentTransform, Type componentType)
    {
        // The child is named after the component type before the component is added.
        GameObject gameObject = InnerCreateChild(parentTransform, componentType.Name);
        gameObject.AddComponent(componentType);

        return gameObject;
    }

    private T InnerCreateChild<T>(Transform parentTransform) where T: Component
    {
        return InnerCreateChild(parentTransform, typeof(T).Name).AddComponent<T>();
    }

    private GameObject InnerCreateChild(Transform parentTransform, string name = null)
    {
        GameObject gameObject = (string.IsNullOrEmpty(name) ? new GameObject() : new GameObject(name));
        Transform transform = gameObject.transform;
        // Assigning the parent keeps the new object's world pose, so its localScale is adjusted to
        // cancel the parent's scale; only position and rotation are reset below.
        transform.parent = parentTransform;
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;

        return gameObject;
    }

    private void ResetChildTransform(Transform childTransform)
    {
        // Unlike InnerCreateChild, this also resets the scale, so the child takes on the parent's
        // scale in full.
        childTransform.localPosition = Vector3.zero;
        childTransform.localRotation = Quaternion.identity;
        childTransform.localScale = Vector3.one;
    }

    //////////////////////////////////////////////////////////////////////

}
