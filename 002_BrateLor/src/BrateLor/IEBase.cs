/*
 * An image-effect base component. It lazily builds a hidden material from a shader that subclasses
 * assign, and caches the Camera on the same GameObject. Subclasses call blit to copy a source
 * render texture to a destination through that material. OnDisable destroys the material, and the
 * next read of material builds a new one from the current shader.
 */
using UnityEngine;

namespace BrateLor
{
    namespace Shaders
    {
        namespace ImageEffects
        {
            [System.Serializable, ExecuteInEditMode]
            public class IEBase : MonoBehaviour
            {
                private Material _material = null;
                protected Material material
                {
                    get
                    {
                        // Unity's overloaded bool check treats a destroyed material as missing, so
                        // this rebuilds it after OnDisable.
                        if ( !_material ) 
                        {
                            _material = new Material ( shader );
                            // HideAndDontSave keeps the material out of the hierarchy and out of
                            // saved scenes, so it must be destroyed by hand, as OnDisable does.
                            _material.hideFlags = HideFlags.HideAndDontSave;
                        }

                        return _material;
                    }
                }

                protected Shader shader
                {
                    get; set;
                }

                private Camera _camera = null;
                protected Camera camera
                {
                    get 
                    {
                        // Looked up once and cached; later reads skip GetComponent unless the
                        // camera was destroyed.
                        if ( !_camera ) _camera = GetComponent <Camera>();
                        return _camera;
                    }
                }

                private void Awake()
                {

                }

                private void Start()
                {

                }

                private void Update()
                {

                }

                private void OnRenderImage( RenderTexture source, RenderTexture destination )
                {
                    
                }

                protected void blit( RenderTexture source, RenderTexture destination )
                {
                    Graphics.Blit( source, destination, material );
                }

                private void OnDisable()
                {
                    if ( _material )
                    {
                        DestroyImmediate( _material );
                    }
                }
            }
        }
    }
}
