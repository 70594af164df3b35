/*
 * Builds light shafts as copies of a template object and keeps them in groups under this object:
 * each child of this object is a group, and each child of a group is one shaft. In play mode,
 * Start clears the old groups and builds one new group, either as a grid of shafts or as one shaft
 * per vertex of a mesh. The grid can then be laid out on a ring (cylinder), and any group can be
 * laid out on a ring with small random tilts (cone). Each shaft gets a LightShaftScaling component
 * set from this object's fields and a material with intensity and colors. Every frame, Update sets
 * each shaft's texture tiling from its Z scale and, when animation is on, turns each shaft by
 * DynRot.
 */
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;

/// <summary>
/// ExecuteInEditMode makes Start and Update run outside play mode too, so shafts get their texture
/// tiling while the scene is being edited. In the editor's play mode both branches of Start call
/// DeleteOldShafts; the second call finds no children, because DestroyImmediate has already removed
/// them.
/// </summary>
[Serializable]
[UnityEngine.ExecuteInEditMode()]
public class LightShaftGenerator : UnityEngine.MonoBehaviour
{
    [UnityEngine.HideInInspector()]
    public bool Phase1;
    [UnityEngine.HideInInspector()]
    public bool Phase2;
    [UnityEngine.HideInInspector()]
    public bool Phase3;
    /// <summary>
    /// Written to each shaft material's "_Intensity" property when the shaft is built.
    /// </summary>
    [UnityEngine.HideInInspector()]
    public float ShaftIntensity;
    /// <summary>
    /// Divisor for each shaft's vertical texture tiling in AccurateUV. Smaller values repeat the
    /// texture more often along a shaft of the same length.
    /// </summary>
    [UnityEngine.HideInInspector()]
    public float ShaftFalloff;
    /// <summary>
    /// Written to "_ShaftColor" on each shaft material; ShaftWarmth goes to "_ColorWarmt".
    /// </summary>
    [UnityEngine.HideInInspector()]
    public UnityEngine.Color ShaftColor;
    [UnityEngine.HideInInspector()]
    public UnityEngine.Color ShaftWarmth;
    /// <summary>
    /// Copied to each shaft's LightShaftScaling. CastSystem and MeshCast set this field to false on
    /// this component when mobile is on, so the change lasts after the build.
    /// </summary>
    [UnityEngine.HideInInspector()]
    public bool SampleColor;
    [UnityEngine.HideInInspector()]
    public bool StaticSample;
    [UnityEngine.HideInInspector()]
    public float SampleDistance;
    [UnityEngine.HideInInspector()]
    public bool StaticLightShafts;
    /// <summary>
    /// When on, LightSource must be set, or the build stops with an error and makes no group.
    /// </summary>
    [UnityEngine.HideInInspector()]
    public bool SourceRange;
    [UnityEngine.HideInInspector()]
    public UnityEngine.Light LightSource;
    [UnityEngine.HideInInspector()]
    public float MaxCastDistance;
    /// <summary>
    /// Required by both builders; without it an error is logged and no group is made.
    /// </summary>
    [UnityEngine.HideInInspector()]
    public UnityEngine.Material LightShaftMaterial;
    /// <summary>
    /// Template object that is instantiated once per shaft; it needs a Renderer, because each
    /// copy's material is set through one.
    /// </summary>
    [UnityEngine.HideInInspector()]
    public UnityEngine.GameObject LightShaftMesh;
    [UnityEngine.HideInInspector()]
    public float ShaftWidth;
    /// <summary>
    /// Distance between neighbouring grid shafts on each axis. With the defaults (20 × 20 × 1,
    /// spacing 0.05), the grid spans 0.95 units in X and Y, starting at this object's position
    /// rather than centred on it.
    /// </summary>
    [UnityEngine.HideInInspector()]
    public float ShaftSpace;
    /// <summary>
    /// The product ShaftRowX × ShaftRowY × ShaftRowZ is the number of grid shafts, and it is also
    /// the divisor for the ring angles in CylinderCast and ConeCast.
    /// </summary>
    [UnityEngine.HideInInspector()]
    public int ShaftRowX;
    [UnityEngine.HideInInspector()]
    public int ShaftRowY;
    [UnityEngine.HideInInspector()]
    public int ShaftRowZ;
    [UnityEngine.HideInInspector()]
    public bool CastMesh;
    /// <summary>
    /// Sub-modes of MeshCast; more than one can be on, and they are applied in the order outward,
    /// back, side.
    /// </summary>
    [UnityEngine.HideInInspector()]
    public bool OutwardCast;
    [UnityEngine.HideInInspector()]
    public bool BackCast;
    [UnityEngine.HideInInspector()]
    public bool SideCast;
    /// <summary>
    /// When set, Start builds shafts from this mesh's vertices instead of the grid.
    /// </summary>
    [UnityEngine.HideInInspector()]
    public UnityEngine.Mesh mesh;
    [UnityEngine.HideInInspector()]
    public float MeshScale;
    /// <summary>
    /// Lays the grid on a ring, and also skips the per-shaft spread in CastSystem, so those shafts
    /// keep UpAngle and WidthAngle exactly.
    /// </summary>
    [UnityEngine.HideInInspector()]
    public bool CastCylinder;
    [UnityEngine.HideInInspector()]
    public bool WallCastXAxis;
    [UnityEngine.HideInInspector()]
    public bool WallCastYAxis;
    [UnityEngine.HideInInspector()]
    public bool WallCastZAxis;
    /// <summary>
    /// When on, CylinderCast also turns each shaft, using its ring offset as angles.
    /// </summary>
    [UnityEngine.HideInInspector()]
    public bool Vortex;
    [UnityEngine.HideInInspector()]
    public bool CastCone;
    [UnityEngine.HideInInspector()]
    public float CylinderRadius;
    [UnityEngine.HideInInspector()]
    public float ConeRadius;
    /// <summary>
    /// Width of the random tilt range used by ConeCast, in radians.
    /// </summary>
    [UnityEngine.HideInInspector()]
    public float ConeOutRadius;
    [UnityEngine.HideInInspector()]
    public bool RandomUpAngle;
    [UnityEngine.HideInInspector()]
    public bool RandomWidthAngle;
    [UnityEngine.HideInInspector()]
    public float UpAngle;
    [UnityEngine.HideInInspector()]
    public float UpSpread;
    [UnityEngine.HideInInspector()]
    public float WidthAngle;
    [UnityEngine.HideInInspector()]
    public float WidthSpread;
    /// <summary>
    /// Gives each shaft a random roll about its Z axis; on by default.
    /// </summary>
    [UnityEngine.HideInInspector()]
    public bool Smooth;
    [UnityEngine.HideInInspector()]
    public bool AnimationOn;
    /// <summary>
    /// Switches shafts to the single shared material instead of a copy per shaft, and turns off
    /// SampleColor.
    /// </summary>
    [UnityEngine.HideInInspector()]
    public bool mobile;
    /// <summary>
    /// Added to each shaft's euler angles once per frame while AnimationOn is set.
    /// </summary>
    [UnityEngine.HideInInspector()]
    public UnityEngine.Vector3 DynRot;

    /// <summary>
    /// Sets the starting values; any field not set here, such as ConeRadius, UpAngle and DynRot,
    /// stays at zero.
    /// </summary>
    public LightShaftGenerator()
    {
        ShaftIntensity = 0.07f;
        ShaftFalloff = 0.221f;
        ShaftColor = new UnityEngine.Color(1f, 1f, 1f, 1f);
        ShaftWarmth = new UnityEngine.Color(1f, 1f, 1f, 1f);
        SampleDistance = 3;
        MaxCastDistance = 10;
        ShaftWidth = 0.15f;
        ShaftSpace = 0.05f;
        ShaftRowX = 20;
        ShaftRowY = 20;
        ShaftRowZ = 1;
        MeshScale = 1;
        CylinderRadius = 1;
        ConeOutRadius = 0.35f;
        Smooth = true;
    }

    /// <summary>
    /// Building happens only in play mode; in edit mode Start only clears groups left from an
    /// earlier run.
    /// </summary>
    public virtual void Start()
    {
        if (global::UnityEngine.Application.isEditor)
        {
            DeleteOldShafts();
        }
        if (global::UnityEngine.Application.isPlaying)
        {
            DeleteOldShafts();
            // A mesh together with CastCylinder is refused outright, and no shafts are built.
            if (this.CastCylinder && this.mesh)
            {
                UnityEngine.Debug.LogError("You can\'t use two cast types at once");
            }
            else
            {
                // The mesh, if set, picks the builder; CastSystem is the fallback, so there is
                // always exactly one new group before the ring steps run.
                if (this.mesh)
                {
                    MeshCast();
                }
                else
                {
                    CastSystem();
                }
                // CylinderCast only moves existing shafts, so it must run after CastSystem has
                // made them.
                if (this.CastCylinder && !this.mesh)
                {
                    CylinderCast();
                }
                // ConeCast also runs on a mesh-built group. If CastCylinder is on as well,
                // ConeCast runs second and replaces the cylinder positions and rotations.
                if (this.CastCone)
                {
                    ConeCast();
                }
                // Runs after building, so the shafts stay. Because a mesh with CastCylinder was
                // already refused above, only a mesh with CastCone reaches this message.
                if (this.CastCone && this.mesh || (this.CastCylinder && this.mesh))
                {
                    UnityEngine.Debug.LogError("please remove mesh from slot if mesh cast is not used");
                }
            }
        }
    }

    /// <summary>
    /// Runs every frame in edit and play mode. The tiling is refreshed before any animation step.
    /// </summary>
    public virtual void Update()
    {
        AccurateUV();
        // The rotation is added per frame, not scaled by elapsed time, so the turning speed
        // depends on the frame rate.
        if (this.AnimationOn)
        {
            UnityEngine.Transform group;
            global::System.Collections.IEnumerator i = UnityRuntimeServices.GetEnumerator(this.transform);
            while (i.MoveNext())
            {
                group = (UnityEngine.Transform) i.Current;
                global::System.Collections.IEnumerator shafts;
                UnityEngine.Transform shaft;
                shafts = UnityRuntimeServices.GetEnumerator(group);
                UnityRuntimeServices.Update(i, group);
                while (shafts.MoveNext())
                {
                    shaft = (UnityEngine.Transform) shafts.Current;
                    // Each axis is added and written back in turn, so the Y and Z steps read euler
                    // angles recomputed from the rotation just set.
                    float rotX = shaft.eulerAngles.x + this.DynRot.x;
                    UnityEngine.Vector3 anglesX = shaft.eulerAngles;
                    anglesX.x = rotX;
                    shaft.eulerAngles = anglesX;
                    UnityRuntimeServices.Update(shafts, shaft);
                    float rotY = shaft.eulerAngles.y + this.DynRot.y;
                    UnityEngine.Vector3 anglesY = shaft.eulerAngles;
                    anglesY.y = rotY;
                    shaft.eulerAngles = anglesY;
                    UnityRuntimeServices.Update(shafts, shaft);
                    float rotZ = shaft.eulerAngles.z + this.DynRot.z;
                    UnityEngine.Vector3 anglesZ = shaft.eulerAngles;
                    anglesZ.z = rotZ;
                    shaft.eulerAngles = anglesZ;
                    UnityRuntimeServices.Update(shafts, shaft);
                }
            }
        }
    }

    /// <summary>
    /// Makes one group named "NewShaft" holding a ShaftRowX × ShaftRowY × ShaftRowZ grid of shafts,
    /// and leaves this object's rotation as it found it.
    /// </summary>
    public virtual void CastSystem()
    {
        UnityEngine.Quaternion oldRot;
        // Mobile shafts share one material, so per-shaft colour sampling is turned off before any
        // shaft is configured.
        if (this.mobile)
        {
            this.SampleColor = false;
            UnityEngine.Debug.Log("You can not use real-time color sampling when SharedMaterial/Mobile mode is active. SampleColor is automatically turned off");
        }
        oldRot = this.transform.rotation;
        // The rotation is zeroed so the grid offsets below run along world axes. The group is
        // given this identity rotation too. When the end of this method restores the original
        // rotation, the whole grid turns with this object as one unit.
        this.transform.rotation = global::UnityEngine.Quaternion.EulerAngles(0, 0, 0);
        // Only the first missing setting is reported. In every case the rotation is still restored
        // at the end, because the restore sits outside this chain.
        if (!this.LightShaftMaterial)
        {
            UnityEngine.Debug.LogError("No LightShaftMaterial detected, please set the material to the slot");
        }
        else if (!this.LightShaftMesh)
        {
            UnityEngine.Debug.LogError("No LightShaftMesh detected, please set a mesh in the slot");
        }
        else if (this.SourceRange && !this.LightSource)
        {
            UnityEngine.Debug.LogError("You enabled Source Range but you have not set a LightSource yet");
        }
        else
        {
            UnityEngine.GameObject ShaftGroup;
            // Every call adds a new group and leaves earlier ones in place; Start clears the old
            // ones first.
            ShaftGroup = new UnityEngine.GameObject("NewShaft");
            ShaftGroup.transform.parent = this.transform;
            ShaftGroup.transform.position = this.transform.position;
            ShaftGroup.transform.rotation = this.transform.rotation;
            int ZPos;
            ZPos = 0;
            // Z is the outer loop and X the inner one, so shafts are made and parented with X
            // changing fastest.
            while (ZPos < this.ShaftRowZ)
            {
                int YPos;
                YPos = 0;
                while (YPos < this.ShaftRowY)
                {
                    int XPos;
                    XPos = 0;
                    while (XPos < this.ShaftRowX)
                    {
                        UnityEngine.GameObject Shaft;
                        // Copies start at this object's position with no rotation; each axis is
                        // then offset by its grid index times ShaftSpace.
                        Shaft = ((UnityEngine.GameObject) UnityEngine.Object.Instantiate(this.LightShaftMesh, this.transform.position, global::UnityEngine.Quaternion.identity));

                        // For example, XPos 3 with ShaftSpace 0.05 puts the shaft 0.15 units along
                        // X from this object.
                        float newX = this.transform.position.x + XPos * this.ShaftSpace;
                        UnityEngine.Vector3 positionX = Shaft.transform.position;
                        positionX.x = newX;
                        Shaft.transform.position = positionX;

                        float newY = this.transform.position.y + YPos * this.ShaftSpace;
                        UnityEngine.Vector3 positionY = Shaft.transform.position;
                        positionY.y = newY;
                        Shaft.transform.position = positionY;

                        float newZ = this.transform.position.z + ZPos * this.ShaftSpace;
                        UnityEngine.Vector3 positionZ = Shaft.transform.position;
                        positionZ.z = newZ;
                        Shaft.transform.position = positionZ;

                        // The base tilt is set first: UpAngle on X, then WidthAngle on Y.
                        UnityEngine.Quaternion upRotation = Shaft.transform.localRotation;
                        UnityEngine.Vector3 upAngles = upRotation.eulerAngles;
                        upAngles.x = this.UpAngle;
                        upRotation.eulerAngles = upAngles;
                        Shaft.transform.localRotation = upRotation;

                        UnityEngine.Quaternion widthRotation = Shaft.transform.localRotation;
                        UnityEngine.Vector3 widthAngles = widthRotation.eulerAngles;
                        widthAngles.y = this.WidthAngle;
                        widthRotation.eulerAngles = widthAngles;
                        Shaft.transform.localRotation = widthRotation;

                        // The spread step replaces the base angles set above. Its range is centred
                        // on half the base angle, so WidthAngle 40 with WidthSpread 10 picks a Y
                        // angle between 10 and 30.
                        if (!this.CastCylinder)
                        {
                            float spreadY = UnityEngine.Random.Range(-this.WidthSpread + this.WidthAngle / 2, this.WidthSpread + this.WidthAngle / 2);
                            UnityEngine.Quaternion spreadRotationY = Shaft.transform.localRotation;
                            UnityEngine.Vector3 spreadAnglesY = spreadRotationY.eulerAngles;
                            spreadAnglesY.y = spreadY;
                            spreadRotationY.eulerAngles = spreadAnglesY;
                            Shaft.transform.localRotation = spreadRotationY;

                            float spreadX = UnityEngine.Random.Range(-this.UpSpread + this.UpAngle / 2, this.UpSpread + this.UpAngle / 2);
                            UnityEngine.Quaternion spreadRotationX = Shaft.transform.localRotation;
                            UnityEngine.Vector3 spreadAnglesX = spreadRotationX.eulerAngles;
                            spreadAnglesX.x = spreadX;
                            spreadRotationX.eulerAngles = spreadAnglesX;
                            Shaft.transform.localRotation = spreadRotationX;
                        }
                        // A random width angle replaces whatever Y angle the steps above set.
                        if (this.RandomWidthAngle)
                        {
                            float randomY = UnityEngine.Random.rotation.eulerAngles.y;
                            UnityEngine.Quaternion randomRotationY = Shaft.transform.localRotation;
                            UnityEngine.Vector3 randomAnglesY = randomRotationY.eulerAngles;
                            randomAnglesY.y = randomY;
                            randomRotationY.eulerAngles = randomAnglesY;
                            Shaft.transform.localRotation = randomRotationY;
                        }
                        // A random up angle likewise replaces the X angle from the steps above.
                        if (this.RandomUpAngle)
                        {
                            float randomX = UnityEngine.Random.rotation.eulerAngles.x;
                            UnityEngine.Quaternion randomRotationX = Shaft.transform.localRotation;
                            UnityEngine.Vector3 randomAnglesX = randomRotationX.eulerAngles;
                            randomAnglesX.x = randomX;
                            randomRotationX.eulerAngles = randomAnglesX;
                            Shaft.transform.localRotation = randomRotationX;
                        }
                        // The roll is applied last, so it is kept by every earlier choice of X and
                        // Y.
                        if (this.Smooth)
                        {
                            float randomZ = UnityEngine.Random.rotation.eulerAngles.z;
                            UnityEngine.Quaternion smoothRotation = Shaft.transform.localRotation;
                            UnityEngine.Vector3 smoothAngles = smoothRotation.eulerAngles;
                            smoothAngles.z = randomZ;
                            smoothRotation.eulerAngles = smoothAngles;
                            Shaft.transform.localRotation = smoothRotation;
                        }
                        // Only the X scale is set here; Y and Z keep the template's values.
                        float width = this.ShaftWidth;
                        UnityEngine.Vector3 scale = Shaft.transform.localScale;
                        scale.x = width;
                        Shaft.transform.localScale = scale;
                        // The component is added once, then fetched again for each setting it
                        // receives from this object.
                        Shaft.AddComponent(typeof(LightShaftScaling));
                        ((LightShaftScaling) Shaft.GetComponent(typeof(LightShaftScaling))).MaxDistance = this.MaxCastDistance;
                        ((LightShaftScaling) Shaft.GetComponent(typeof(LightShaftScaling))).LightSource = this.LightSource;
                        ((LightShaftScaling) Shaft.GetComponent(typeof(LightShaftScaling))).SourceRange = this.SourceRange;
                        ((LightShaftScaling) Shaft.GetComponent(typeof(LightShaftScaling))).SampleColor = this.SampleColor;
                        ((LightShaftScaling) Shaft.GetComponent(typeof(LightShaftScaling))).SampleDistance = this.SampleDistance;
                        ((LightShaftScaling) Shaft.GetComponent(typeof(LightShaftScaling))).StaticSample = this.StaticSample;
                        ((LightShaftScaling) Shaft.GetComponent(typeof(LightShaftScaling))).StaticLightShafts = this.StaticLightShafts;
                        // Reading renderer.material after assigning it gives that renderer its own
                        // copy, so these property writes affect only this shaft. In mobile mode,
                        // sharedMaterial is the LightShaftMaterial asset itself, so the writes
                        // change it for every shaft.
                        if (!this.mobile)
                        {
                            Shaft.transform.GetComponent<UnityEngine.Renderer>().material = this.LightShaftMaterial;
                            Shaft.transform.GetComponent<UnityEngine.Renderer>().material.SetFloat("_Intensity", this.ShaftIntensity);
                            Shaft.transform.GetComponent<UnityEngine.Renderer>().material.SetColor("_ShaftColor", this.ShaftColor);
                            Shaft.transform.GetComponent<UnityEngine.Renderer>().material.SetColor("_ColorWarmt", this.ShaftWarmth);
                        }
                        else
                        {
                            Shaft.transform.GetComponent<UnityEngine.Renderer>().sharedMaterial = this.LightShaftMaterial;
                            Shaft.transform.GetComponent<UnityEngine.Renderer>().sharedMaterial.SetFloat("_Intensity", this.ShaftIntensity);
                            Shaft.transform.GetComponent<UnityEngine.Renderer>().sharedMaterial.SetColor("_ShaftColor", this.ShaftColor);
                            Shaft.transform.GetComponent<UnityEngine.Renderer>().sharedMaterial.SetColor("_ColorWarmt", this.ShaftWarmth);
                        }
                        // Each shaft is parented after its world position and rotation are set.
                        // The default parenting keeps those world values, so restoring the
                        // rotation below turns the whole grid with this object.
                        Shaft.transform.parent = ShaftGroup.transform;
                        XPos++;
                    }
                    YPos++;
                }
                ZPos++;
            }
        }
        this.transform.rotation = oldRot;
    }

    /// <summary>
    /// Removes every direct child of this object, whether it is a shaft group or not.
    /// </summary>
    public virtual void DeleteOldShafts()
    {
        int oldShafts;
        oldShafts = this.transform.childCount;
        // With no children there is nothing to copy or destroy.
        if (oldShafts >= 1)
        {
            UnityEngine.Transform group;
            // The loop runs over a copy of the children, because DestroyImmediate takes each one out
            // of the list at once and a loop over the live list would skip every other one.
            global::System.Collections.IEnumerator i = UnityRuntimeServices.GetEnumerator(global::System.Linq.Enumerable.ToArray(global::System.Linq.Enumerable.Cast<UnityEngine.Transform>(this.transform)));
            while (i.MoveNext())
            {
                group = (UnityEngine.Transform) i.Current;
                // DestroyImmediate is used because Destroy is not allowed outside play mode, and
                // Start calls this method in the editor too.
                UnityEngine.Object.DestroyImmediate(group.gameObject, false);
                UnityRuntimeServices.Update(i, group);
            }
        }
    }

    /// <summary>
    /// Moves the existing shafts of every group onto a ring around their group's position; it does
    /// not create or delete any shafts.
    /// </summary>
    public virtual void CylinderCast()
    {
        UnityEngine.Quaternion oldRot;
        oldRot = this.transform.rotation;
        // Positions are computed with an unrotated parent, and the rotation is restored at the end
        // so the ring follows this object's real orientation.
        this.transform.rotation = global::UnityEngine.Quaternion.EulerAngles(0, 0, 0);
        int CylinderCount;
        CylinderCount = 0;
        int CylinderMax;
        // The angle step assumes the shaft count equals the grid product, which holds for a group
        // freshly made by CastSystem. With 400 shafts, shaft k sits at angle k·2π/400, and the
        // 400th closes the circle at 2π.
        CylinderMax = this.ShaftRowX * this.ShaftRowY * this.ShaftRowZ;
        UnityEngine.Transform group;
        global::System.Collections.IEnumerator i = UnityRuntimeServices.GetEnumerator(this.transform);
        while (i.MoveNext())
        {
            group = (UnityEngine.Transform) i.Current;
            global::System.Collections.IEnumerator shafts;
            UnityEngine.Transform shaft;
            shafts = UnityRuntimeServices.GetEnumerator(group);
            UnityRuntimeServices.Update(i, group);
            while (shafts.MoveNext())
            {
                shaft = (UnityEngine.Transform) shafts.Current;
                // The count runs across all groups, so a second group would continue the angles
                // where the first one stopped.
                CylinderCount++;
                float angle;
                angle = CylinderCount * UnityEngine.Mathf.PI * 2 / CylinderMax;
                UnityEngine.Vector3 pos;
                // The rotation was reset to identity above, so its y and z quaternion components
                // are 0 here. That leaves a circle of radius CylinderRadius in the XY plane. For
                // example, with a radius of 1 and angle of π/2, pos is (0, 1, 0).
                pos = new UnityEngine.Vector3(this.transform.rotation.y + UnityEngine.Mathf.Cos(angle), this.transform.rotation.z + UnityEngine.Mathf.Sin(angle), 0) * this.CylinderRadius;

                // The ring offset is added to the group's world position axis by axis. Because
                // pos.z is 0, each shaft's Z becomes the group's Z.
                float newX = pos.x + group.position.x;
                UnityEngine.Vector3 positionX = shaft.position;
                positionX.x = newX;
                shaft.position = positionX;
                UnityRuntimeServices.Update(i, group);
                UnityRuntimeServices.Update(shafts, shaft);

                float newY = pos.y + group.position.y;
                UnityEngine.Vector3 positionY = shaft.position;
                positionY.y = newY;
                shaft.position = positionY;
                UnityRuntimeServices.Update(i, group);
                UnityRuntimeServices.Update(shafts, shaft);

                float newZ = pos.z + group.position.z;
                UnityEngine.Vector3 positionZ = shaft.position;
                positionZ.z = newZ;
                shaft.position = positionZ;
                UnityRuntimeServices.Update(i, group);
                UnityRuntimeServices.Update(shafts, shaft);

                if (this.Vortex)
                {
                    // Quaternion.EulerAngles takes radians, so a ring offset of 1 turns the shaft
                    // about 57° about that axis. The whole local rotation is replaced, so earlier
                    // angles and the Smooth roll are lost.
                    shaft.localRotation = global::UnityEngine.Quaternion.EulerAngles(pos);
                    UnityRuntimeServices.Update(shafts, shaft);
                }
            }
        }
        this.transform.rotation = oldRot;
    }

    /// <summary>
    /// Lays the existing shafts of every group on a ring of radius ConeRadius in their group's Z
    /// plane, then gives each one a small random tilt.
    /// </summary>
    public virtual void ConeCast()
    {
        UnityEngine.Quaternion oldRot;
        UnityEngine.Vector3 pos;
        oldRot = this.transform.rotation;
        // For the same reason as in CylinderCast, the rotation is restored at the end.
        this.transform.rotation = global::UnityEngine.Quaternion.EulerAngles(0, 0, 0);
        int CylinderCount;
        CylinderCount = 0;
        int CylinderMax;
        // Uses the same angle step and the same reliance on the grid product as CylinderCast. With
        // ConeRadius at its default of 0, all shafts collapse to the group's position.
        CylinderMax = this.ShaftRowX * this.ShaftRowY * this.ShaftRowZ;
        UnityEngine.Transform group;
        global::System.Collections.IEnumerator i = UnityRuntimeServices.GetEnumerator(this.transform);
        while (i.MoveNext())
        {
            group = (UnityEngine.Transform) i.Current;
            global::System.Collections.IEnumerator shafts;
            UnityEngine.Transform shaft;
            shafts = UnityRuntimeServices.GetEnumerator(group);
            UnityRuntimeServices.Update(i, group);
            while (shafts.MoveNext())
            {
                shaft = (UnityEngine.Transform) shafts.Current;
                CylinderCount++;
                float angle;
                angle = CylinderCount * UnityEngine.Mathf.PI * 2 / CylinderMax;
                pos = new UnityEngine.Vector3(this.transform.rotation.y + UnityEngine.Mathf.Cos(angle), this.transform.rotation.z + UnityEngine.Mathf.Sin(angle), 0) * this.ConeRadius;

                float newX = pos.x + group.position.x;
                UnityEngine.Vector3 positionX = shaft.position;
                positionX.x = newX;
                shaft.position = positionX;
                UnityRuntimeServices.Update(i, group);
                UnityRuntimeServices.Update(shafts, shaft);

                float newY = pos.y + group.position.y;
                UnityEngine.Vector3 positionY = shaft.position;
                positionY.y = newY;
                shaft.position = positionY;
                UnityRuntimeServices.Update(i, group);
                UnityRuntimeServices.Update(shafts, shaft);

                // The ring has no Z offset, so every shaft takes the group's Z exactly.
                float newZ = group.position.z;
                UnityEngine.Vector3 positionZ = shaft.position;
                positionZ.z = newZ;
                shaft.position = positionZ;
                UnityRuntimeServices.Update(i, group);
                UnityRuntimeServices.Update(shafts, shaft);

                // These values are radians: with the default ConeOutRadius of 0.35, each axis is
                // tilted by a random amount within ±0.175 rad, about ±10°. The whole local
                // rotation is replaced, so angles from the builder are lost.
                float rotX = UnityEngine.Random.Range(-this.ConeOutRadius / 2, this.ConeOutRadius / 2);
                float rotY = UnityEngine.Random.Range(-this.ConeOutRadius / 2, this.ConeOutRadius / 2);
                shaft.localRotation = global::UnityEngine.Quaternion.EulerAngles(rotX, rotY, UnityEngine.Random.Range(-this.ConeOutRadius / 2, this.ConeOutRadius / 2));
                UnityRuntimeServices.Update(shafts, shaft);
            }
        }
        this.transform.rotation = oldRot;
    }

    /// <summary>
    /// Makes one group named "NewShaft" with a shaft at each vertex of mesh, scaled by MeshScale.
    /// Each shaft is aimed by the sub-mode flags and the angle settings and set up like a grid
    /// shaft, then the whole group is turned to this object's rotation.
    /// </summary>
    public virtual void MeshCast()
    {
        UnityEngine.Vector3[] vertices;
        int index;
        float newX;
        float newY;
        UnityEngine.Vector3 endPoint;
        UnityEngine.GameObject Shaft;
        // As in CastSystem, mobile mode turns off SampleColor on this component.
        if (this.mobile)
        {
            this.SampleColor = false;
            UnityEngine.Debug.Log("You can not use real-time color sampling when SharedMaterial/Mobile mode is active. SampleColor is automatically turned off");
        }
        // The mesh itself is not checked here, because Start calls this method only when mesh is
        // set.
        if (!this.LightShaftMaterial)
        {
            UnityEngine.Debug.LogError("No LightShaftMaterial detected, please set the material to the slot");
        }
        else if (!this.LightShaftMesh)
        {
            UnityEngine.Debug.LogError("No LightShaftMesh detected, please set a mesh in the slot");
        }
        else if (this.SourceRange && !this.LightSource)
        {
            UnityEngine.Debug.LogError("You enabled Source Range but you have not set a LightSource yet");
        }
        else
        {
            UnityEngine.GameObject ShaftGroup;
            ShaftGroup = new UnityEngine.GameObject("NewShaft");
            ShaftGroup.transform.parent = this.transform;
            ShaftGroup.transform.position = this.transform.position;
            // The vertices are read once into a local array, and the loop indexes that array.
            vertices = this.mesh.vertices;
            index = 0;
            // Every stored vertex gets a shaft, so a position the mesh stores more than once, such
            // as a corner with split normals, gets stacked shafts.
            while (index < this.mesh.vertexCount)
            {
                // Both terms are negated here and negated again in Instantiate. The spawn point is
                // therefore the group position plus the vertex scaled by MeshScale. For example, a
                // vertex at (1, 0, 0) with MeshScale 2 lands 2 units along X from the group.
                newX = -ShaftGroup.transform.position.x - vertices[index].x * this.MeshScale;
                newY = -ShaftGroup.transform.position.y - vertices[index].y * this.MeshScale;
                endPoint = new UnityEngine.Vector3(newX, newY, -ShaftGroup.transform.position.z - vertices[index].z * this.MeshScale);
                Shaft = ((UnityEngine.GameObject) UnityEngine.Object.Instantiate(this.LightShaftMesh, -endPoint, global::UnityEngine.Quaternion.identity));
                // Naming by index ties each shaft to the vertex it was built from.
                Shaft.name = index.ToString();
                // The group was created without a rotation, so shafts start aligned to world axes.
                // The whole set is turned to this object's rotation only after the loop, once every
                // shaft is parented.
                Shaft.transform.rotation = ShaftGroup.transform.rotation;
                // Outward mode gives each shaft random X and Y angles taken from random rotations.
                if (this.OutwardCast)
                {
                    float rotX = UnityEngine.Random.rotation.eulerAngles.x;
                    UnityEngine.Quaternion rotationX = Shaft.transform.localRotation;
                    UnityEngine.Vector3 anglesX = rotationX.eulerAngles;
                    anglesX.x = rotX;
                    rotationX.eulerAngles = anglesX;
                    Shaft.transform.localRotation = rotationX;

                    float rotY = UnityEngine.Random.rotation.eulerAngles.y;
                    UnityEngine.Quaternion rotationY = Shaft.transform.localRotation;
                    UnityEngine.Vector3 anglesY = rotationY.eulerAngles;
                    anglesY.y = rotY;
                    rotationY.eulerAngles = anglesY;
                    Shaft.transform.localRotation = rotationY;
                }
                if (this.BackCast)
                {
                    // The group's quaternion x and y components are written straight into the
                    // shaft's world rotation; the group is still unrotated here, so both become 0.
                    float backX = ShaftGroup.transform.rotation.x;
                    UnityEngine.Quaternion backRotationX = Shaft.transform.rotation;
                    backRotationX.x = backX;
                    Shaft.transform.rotation = backRotationX;

                    float backY = ShaftGroup.transform.rotation.y;
                    UnityEngine.Quaternion backRotationY = Shaft.transform.rotation;
                    backRotationY.y = backY;
                    Shaft.transform.rotation = backRotationY;
                }
                if (this.SideCast)
                {
                    // Aims the shaft at the point −(group position + vertex); the vertex here is
                    // not scaled by MeshScale.
                    Shaft.transform.LookAt(-ShaftGroup.transform.position - vertices[index]);
                }
                if (!this.OutwardCast && !this.BackCast && !this.SideCast)
                {
                    // Logged once per vertex. The shaft still goes through the angle steps below,
                    // and with none of the three modes on, the base angle and spread block runs.
                    UnityEngine.Debug.LogError("Please Select a sub type, BackCast selected as scene filler");
                }
                // Outward mode has already randomised both angles, so these random steps run only
                // without it.
                if (this.RandomWidthAngle && !this.OutwardCast)
                {
                    float randomY = UnityEngine.Random.rotation.eulerAngles.y;
                    UnityEngine.Quaternion randomRotationY = Shaft.transform.localRotation;
                    UnityEngine.Vector3 randomAnglesY = randomRotationY.eulerAngles;
                    randomAnglesY.y = randomY;
                    randomRotationY.eulerAngles = randomAnglesY;
                    Shaft.transform.localRotation = randomRotationY;
                }
                if (this.RandomUpAngle && !this.OutwardCast)
                {
                    float randomX = UnityEngine.Random.rotation.eulerAngles.x;
                    UnityEngine.Quaternion randomRotationX = Shaft.transform.localRotation;
                    UnityEngine.Vector3 randomAnglesX = randomRotationX.eulerAngles;
                    randomAnglesX.x = randomX;
                    randomRotationX.eulerAngles = randomAnglesX;
                    Shaft.transform.localRotation = randomRotationX;
                }
                // Without random up angles, this path applies the same base angle and spread rule
                // as the grid cast, with the spread values replacing the base ones; a random width
                // angle keeps its Y, and a side cast keeps its aim.
                if (!this.RandomUpAngle && !this.OutwardCast && !this.SideCast)
                {
                    float upX = this.UpAngle;
                    UnityEngine.Quaternion upRotation = Shaft.transform.localRotation;
                    UnityEngine.Vector3 upAngles = upRotation.eulerAngles;
                    upAngles.x = upX;
                    upRotation.eulerAngles = upAngles;
                    Shaft.transform.localRotation = upRotation;

                    if (!this.RandomWidthAngle)
                    {
                        float widthY = this.WidthAngle;
                        UnityEngine.Quaternion widthRotation = Shaft.transform.localRotation;
                        UnityEngine.Vector3 widthAngles = widthRotation.eulerAngles;
                        widthAngles.y = widthY;
                        widthRotation.eulerAngles = widthAngles;
                        Shaft.transform.localRotation = widthRotation;

                        float spreadY = UnityEngine.Random.Range(-this.WidthSpread + this.WidthAngle / 2, this.WidthSpread + this.WidthAngle / 2);
                        UnityEngine.Quaternion spreadRotationY = Shaft.transform.localRotation;
                        UnityEngine.Vector3 spreadAnglesY = spreadRotationY.eulerAngles;
                        spreadAnglesY.y = spreadY;
                        spreadRotationY.eulerAngles = spreadAnglesY;
                        Shaft.transform.localRotation = spreadRotationY;
                    }

                    float spreadX = UnityEngine.Random.Range(-this.UpSpread + this.UpAngle / 2, this.UpSpread + this.UpAngle / 2);
                    UnityEngine.Quaternion spreadRotationX = Shaft.transform.localRotation;
                    UnityEngine.Vector3 spreadAnglesX = spreadRotationX.eulerAngles;
                    spreadAnglesX.x = spreadX;
                    spreadRotationX.eulerAngles = spreadAnglesX;
                    Shaft.transform.localRotation = spreadRotationX;
                }
                // The roll is applied after all X and Y choices, as in CastSystem.
                if (this.Smooth)
                {
                    float randomZ = UnityEngine.Random.rotation.eulerAngles.z;
                    UnityEngine.Quaternion smoothRotation = Shaft.transform.localRotation;
                    UnityEngine.Vector3 smoothAngles = smoothRotation.eulerAngles;
                    smoothAngles.z = randomZ;
                    smoothRotation.eulerAngles = smoothAngles;
                    Shaft.transform.localRotation = smoothRotation;
                }
                // The scale, component and material setup match CastSystem, including per-shaft
                // material copies unless mobile is on.
                float width = this.ShaftWidth;
                UnityEngine.Vector3 scale = Shaft.transform.localScale;
                scale.x = width;
                Shaft.transform.localScale = scale;
                Shaft.AddComponent(typeof(LightShaftScaling));
                ((LightShaftScaling) Shaft.GetComponent(typeof(LightShaftScaling))).MaxDistance = this.MaxCastDistance;
                ((LightShaftScaling) Shaft.GetComponent(typeof(LightShaftScaling))).LightSource = this.LightSource;
                ((LightShaftScaling) Shaft.GetComponent(typeof(LightShaftScaling))).SourceRange = this.SourceRange;
                ((LightShaftScaling) Shaft.GetComponent(typeof(LightShaftScaling))).SampleColor = this.SampleColor;
                ((LightShaftScaling) Shaft.GetComponent(typeof(LightShaftScaling))).SampleDistance = this.SampleDistance;
                ((LightShaftScaling) Shaft.GetComponent(typeof(LightShaftScaling))).StaticSample = this.StaticSample;
                ((LightShaftScaling) Shaft.GetComponent(typeof(LightShaftScaling))).StaticLightShafts = this.StaticLightShafts;
                if (!this.mobile)
                {
                    Shaft.transform.GetComponent<UnityEngine.Renderer>().material = this.LightShaftMaterial;
                    Shaft.transform.GetComponent<UnityEngine.Renderer>().material.SetFloat("_Intensity", this.ShaftIntensity);
                    Shaft.transform.GetComponent<UnityEngine.Renderer>().material.SetColor("_ShaftColor", this.ShaftColor);
                    Shaft.transform.GetComponent<UnityEngine.Renderer>().material.SetColor("_ColorWarmt", this.ShaftWarmth);
                }
                else
                {
                    Shaft.transform.GetComponent<UnityEngine.Renderer>().sharedMaterial = this.LightShaftMaterial;
                    Shaft.transform.GetComponent<UnityEngine.Renderer>().sharedMaterial.SetFloat("_Intensity", this.ShaftIntensity);
                    Shaft.transform.GetComponent<UnityEngine.Renderer>().sharedMaterial.SetColor("_ShaftColor", this.ShaftColor);
                    Shaft.transform.GetComponent<UnityEngine.Renderer>().sharedMaterial.SetColor("_ColorWarmt", this.ShaftWarmth);
                }
                // Shafts are parented with their world placement kept, while the group is still
                // unrotated.
                Shaft.transform.parent = ShaftGroup.transform;
                index++;
            }
            // Turning the group afterwards rotates every shaft position about the group's origin,
            // which is this object's position.
            ShaftGroup.transform.rotation = this.transform.rotation;
        }
    }

    /// <summary>
    /// Sets each shaft's vertical texture tiling to its Z scale divided by ShaftFalloff. For
    /// example, a Z scale of 2.21 with the default 0.221 gives tiling (1, 10), so the texture
    /// repeats in proportion to shaft length.
    /// </summary>
    public virtual void AccurateUV()
    {
        UnityEngine.Transform group;
        global::System.Collections.IEnumerator i = UnityRuntimeServices.GetEnumerator(this.transform);
        while (i.MoveNext())
        {
            group = (UnityEngine.Transform) i.Current;
            global::System.Collections.IEnumerator shafts;
            UnityEngine.Transform shaft;
            shafts = UnityRuntimeServices.GetEnumerator(group);
            UnityRuntimeServices.Update(i, group);
            while (shafts.MoveNext())
            {
                shaft = (UnityEngine.Transform) shafts.Current;
                // Without mobile mode each shaft tiles its own material copy. In mobile mode all
                // shafts write to the one shared material, so the last shaft processed sets the
                // tiling for all of them.
                if (!this.mobile)
                {
                    shaft.GetComponent<UnityEngine.Renderer>().material.SetTextureScale("_MainTex", new UnityEngine.Vector2(1, shaft.localScale.z / this.ShaftFalloff));
                    UnityRuntimeServices.Update(shafts, shaft);
                }
                else
                {
                    shaft.GetComponent<UnityEngine.Renderer>().sharedMaterial.SetTextureScale("_MainTex", new UnityEngine.Vector2(1, shaft.localScale.z / this.ShaftFalloff));
                    UnityRuntimeServices.Update(shafts, shaft);
                }
            }
        }
    }

    public virtual void OnDrawGizmos()
    {
        // DrawIcon looks the named image up in the project's Gizmos folder; the final true lets
        // the icon scale with distance from the camera.
        UnityEngine.Gizmos.DrawIcon(this.transform.position, "LightShaftGizmo.tif", true);
    }

    public virtual void Main()
    {
    }
}
