using System.Collections.Generic;
using Syritia.Fdt.Container;


namespace Syritia.Internal.Fdt.Container.Manager
{
    /// <summary>
    /// <see cref="UIMenuItem"/>
    /// </summary>
    public class UIMenuItem : IUIMenuItem
    {

        /// <summary>
        /// AppID情報
        /// </summary>
        private ApplicationID _appID;

        /// <summary>
        /// ID
        /// </summary>
        private UIMenuItemID _id;

        /// <summary>
        /// Enabled
        /// </summary>
        private bool _enabled;

        /// <summary>
        /// 子要素
        /// </summary>
        private IList<IUIMenuItem> _children;

        /// <summary>
        /// AppIdプロパティ
        /// </summary>
        public ApplicationID AppId
        {
            get { return _appID; }
            set { this._appID = value; }
        }

        /// <summary>
        /// Enabledプロパティ
        /// </summary>
        public bool Enabled
        {
            get
            {
                return _enabled;
            }
            set
            {
                _enabled = value;
            }
        }

        /// <summary>
        /// IDプロパティ
        /// </summary>
        public UIMenuItemID ID
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        /// <summary>
        /// Childrenエリアプロパティ
        /// </summary>
        public IList<IUIMenuItem> Children
        {
            get { return _children; }
            // The setter replaces the list without a null check, so Add throws after Children is
            // set to null.
            set { _children = value; }
        }

        #region コンストラクタ

        /// <summary>
        /// メニュー情報初期化
        /// </summary>
        /// <param name="id">ID</param>
        /// <param name="appid">AppID情報</param>
        /// <param name="enabled">Enabled</param>
        public UIMenuItem(UIMenuItemID id, ApplicationID appid, bool enabled)
        {
            this.ID = id;
            this.Enabled = enabled;
            this.AppId = appid;
            // Children starts as an empty list, never null, so Add works directly after
            // construction.
            this._children = new List<IUIMenuItem>(0);
        }//UIMenuItem(UIMenuItemID, ApplicationID, bool)


        /// <summary>
        /// メニュー情報初期化
        /// </summary>
        /// <param name="id">ID</param>
        /// <param name="enabled">Enalbed</param>
        public UIMenuItem(UIMenuItemID id, bool enabled)
        {
            this.ID = id;
            this.Enabled = enabled;
            // AppId is left at the default value of ApplicationID in this overload.
            this._children = new List<IUIMenuItem>(0);
        }//UIMenuItem(UIMenuItemID, bool)

        #endregion


        /// <summary>
        /// 子要素を追加
        /// </summary>
        /// <param name="child">IUIMenuItem</param>
        public void Add(IUIMenuItem child)
        {
            // No duplicate or null check; the same child can be added more than once.
            _children.Add(child);
        }//Add()

    }//UIMenuItem

}//namespace Syritia.Internal.Fdt.Container.Manager
