/*
 * Holds the editor's selection and scene references and keeps an invisible rectangle that encloses
 * a multi-selection. SelectedItems is the single source of selection: CurrentSelect is its first
 * entry, and MultipleSelect is true once it holds more than one. The array form of SetSelect
 * replaces the list, tells the properties panel and refits MultipleSelectFakeRectangle over every
 * item's rotated corners; the move and resize tools then drag and scale that rectangle. The
 * constructor parents the rectangle under D2Root, so an object tagged "2d" must exist in the
 * scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VisionEditor;

namespace Vision.Editor
{
    public class VisionEditorData
    {
        public bool MultipleSelect
        {
            get
            {
                return SelectedItems.Count > 1;
            }
        }
        /// <summary>
        /// Null when nothing is selected.
        /// </summary>
        public Vision.Module.MonoVisionItem CurrentSelect
        {
            get
            {
                if (SelectedItems.Count > 0)
                {
                    return SelectedItems[0];
                }
                else
                {
                    return null;
                }
            }
        }
        public Vision.Module.MonoVisionItem CurrentHovered
        {
            get; set;
        }
        public MonoVisionCanvas CurrentFocusCanvas
        {
            get;
            set;
        }
        public MonoVisionCanvas CurrentSelectedCanvas
        {
            get;
            set;
        }

        public List<Vision.Module.MonoVisionItem> SelectedItems
        {
            get;
            set;
        }        
        [Obsolete("use monovcanvas instead.",true)]
        public List<Vision.Module.VisionGroup> GroupDatas
        {
            get;
            set;
        }
        public List<MonoVisionCanvas> CanvasDatas
        {
            get;
            set;
        }
        /// <summary>
        /// Returns a new list of canvases that are neither marked destroyed nor inactive in the
        /// hierarchy, sorted with SortMonoVisionCanvasByDisplayIndex; CanvasDatas itself is not
        /// changed.
        /// </summary>
        public List<MonoVisionCanvas> CanvasDataActives
        {
            get
            {
                List<MonoVisionCanvas> mvcs = new List<MonoVisionCanvas>();
                mvcs.AddRange(CanvasDatas);
                mvcs.RemoveAll((mvc) => { return (mvc.MarkAsDestroyed || !mvc.gameObject.activeInHierarchy); });
                mvcs.Sort(new SortMonoVisionCanvasByDisplayIndex());
                return mvcs;
            }
        }
        public VisionLight Light
        {
            get
            {
                // A MonoVisionLight in the scene takes priority. Otherwise the light data is built
                // from SunLight, and null is returned when neither exists.
                MonoVisionLight mvl = UnityEngine.Object.FindObjectOfType<MonoVisionLight>();
                if (mvl)
                {
                    return mvl.LightData;
                }
                else
                {
                    if (!SunLight)
                    {
                        return null;
                    }
                    return new VisionLight
                    {
                        location = VisionHelper.CreateData(SunLight.transform),
                        light = VisionHelper.CreateData(SunLight),
                    };
                }
            }
        }
        public Light SunLight
        {
            get;
            set;
        }
        [Obsolete("obsolute",true)]
        public SkyboxData SkyBox
        {
            get;
            set;
        }
        Transform _d2Root
        {
            get;
            set;
        }
        Transform _d3Root
        {
            get;
            set;
        }
        public Transform D2Root
        {
            get
            {
                // Looked up once by tag and then cached. FindGameObjectWithTag returns null when
                // no object carries the tag, and the .transform access then throws.
                if (!_d2Root)
                {
                    _d2Root = GameObject.FindGameObjectWithTag("2d").transform;
                }
                return _d2Root;
            }
        }
        public Transform D3Root
        {
            get
            {
                if (!_d3Root)
                {
                    _d3Root = GameObject.FindGameObjectWithTag("3d").transform;
                }
                return _d3Root;
            }
        }
        public RectTransform MultipleSelectFakeRectangle
        {
            get;
            private set;
        }
        public VisionEditorData()
        {
            SelectedItems = new List<Vision.Module.MonoVisionItem>();
            CanvasDatas = new List<MonoVisionCanvas>();
            ////create multile select fake rectangle
            Image rect = new GameObject("fake rectangle").AddComponent<Image>();
            rect.transform.SetParent(D2Root);
            // Adding an Image gives the new object a RectTransform. Destroying only the Image
            // component leaves the object and its RectTransform, so the rectangle has a layout but
            // draws nothing.
            GameObject.Destroy(rect);
            MultipleSelectFakeRectangle = rect.transform as RectTransform;
        }

        public UnityEngine.Renderer GroundMeshRenderer
        {
            get;
            internal set;
        }

        internal void SetSelect(Vision.Module.MonoVisionItem[] mvis)
        {
            SelectedItems.Clear();
            SelectedItems.AddRange(mvis);
            PrefabAndPropertiesPanelController.instance.OnSelectItems(mvis);
            // Only this overload refits the fake rectangle; the single-item overload leaves it as
            // it was.
            GetSetMultipleSelectedBounds(mvis);           
        }

        private void GetSetMultipleSelectedBounds(Vision.Module.MonoVisionItem[] mvis)
        {
            // Null or empty input leaves the rectangle unchanged.
            if (mvis == null || mvis.Length == 0)
            {
                return;
            }
            ////set position
            MultipleSelectFakeRectangle.transform.SetParent(mvis[0].transform.parent);
            // The rectangle takes the first item's parent and scale with zero local position and
            // rotation, so its anchoredPosition lives in the same space as the items'
            // anchoredPositions.
            MultipleSelectFakeRectangle.localPosition = Vector3.zero;
            ////set scale 
            MultipleSelectFakeRectangle.transform.localScale = mvis[0].transform.localScale;
            /////set rotation
            MultipleSelectFakeRectangle.localEulerAngles = Vector3.zero;
            float mr, ml, mt, mb;
            // Bounds start at the first item's center and only grow as corners are compared.
            mr = ml = mvis[0].Rect.anchoredPosition.x;
            mt = mb = mvis[0].Rect.anchoredPosition.y;
            Vector2 acp, sd;
            for (int i = 0; i < mvis.Length; i++)
            {
                GetSetBounds(mvis[i],ref mr, ref ml, ref mt, ref mb);
            }
            // Example: one unrotated item at (0,0) with sizeDelta (2,1) has corners at x ±1000 and
            // y ±500. That gives center (0,0) and size (2000,1000) / 1000 = (2,1).
            acp = new Vector2(mr + ml, mt + mb) * 0.5f;
            MultipleSelectFakeRectangle.anchoredPosition = acp;
            sd = new Vector2(Mathf.Abs(ml - mr), Mathf.Abs(mb - mt));
            MultipleSelectFakeRectangle.sizeDelta = sd / 1000f;
        }

        private void GetSetBounds(Vision.Module.MonoVisionItem monoVisionItem, ref float mr, ref float ml, ref float mt, ref float mb)
        {
            RectTransform rt = monoVisionItem.Rect;
            // Half the size, in the 1000-times scale that GetSetMultipleSelectedBounds divides out
            // again.
            Vector2 dp = rt.sizeDelta * 500;
            // dp and s are the two half-diagonals; adding them to and subtracting them from the
            // center gives all four corners after rotation.
            Vector2 p1, p2, p3, p4, s = new Vector2(dp.x,-dp.y);
            Vector3 ev = rt.transform.localEulerAngles;
            ev.z *= -1;
            Quaternion q = new Quaternion();
            q.eulerAngles = ev;
            dp =   q * dp;
            s = q * s;
            p1 = rt.anchoredPosition + dp;
            BoundsCompare(p1, ref mr, ref ml, ref mt, ref mb);
            p2 = rt.anchoredPosition - dp;
            BoundsCompare(p2, ref mr, ref ml, ref mt, ref mb);
            p3 = rt.anchoredPosition + s;
            BoundsCompare(p3, ref mr, ref ml, ref mt, ref mb);
            p4 = rt.anchoredPosition - s;
            BoundsCompare(p4, ref mr, ref ml, ref mt, ref mb);
        }

        private void BoundsCompare(Vector2 p, ref float mr, ref float ml, ref float mt, ref float mb)
        {
            // Each test is independent, so one point can widen two sides at once.
            if(p.x<ml)
            {
                ml = p.x;
            }
            if(p.x>mr)
            {
                mr =p.x;
            }
            if(p.y < mb)
            {
                mb = p.y;
            }
            if(p.y>mt)
            {
                mt = p.y;
            }
        }

        internal void SetSelect(Vision.Module.MonoVisionItem mvi)
        {
            SelectedItems.Clear();
            // The fake rectangle is not refitted here and keeps the bounds of the last array
            // selection.
            SelectedItems.Add(mvi);
            PrefabAndPropertiesPanelController.instance.OnSelectItem(mvi);
        }
    }
}
