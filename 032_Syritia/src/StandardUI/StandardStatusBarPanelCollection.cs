/*
 * Keeps status bar panels ordered by a merge number given when each panel is created. The
 * interface CreatePanel(int) finds the first stored number strictly greater than the new one and
 * inserts the number and the panel at that index, which keeps mergeOrder sorted. The parameterless
 * interface method passes Int32.MaxValue and so appends, while the public override appends the
 * panel without recording any number.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Syritia.UIFramework;
using Syritia.UIFramework.Implementation;

namespace Syritia.StandardUI
{
    /// <summary>
    /// 自定义StandardStatusBarPanelCollection类 继承AdeStatusBarPanelCollection
    /// </summary>
    internal class StandardStatusBarPanelCollection : SyritiaStatusBarPanelCollection, ISyritiaStatusBarPanelCollection2
    {
        #region Fields
        private Framework framework;
        // 优化显示顺序...
        private Collection<int> mergeOrder;
        #endregion

        #region Constructors
        /// <summary>
        /// 初始化StandardStatusBarPanelCollection的新实例
        /// </summary>
        /// <param name="framework">Framework 类</param>
        public StandardStatusBarPanelCollection(Framework framework)
        {
            this.framework = framework;
            this.mergeOrder = new Collection<int>();
        }
        #endregion  

        /// <summary>
        /// 创建StandardSyritiaStatusBarPanel实例，并且将此实例项插入到集合末尾
        /// </summary>
        /// <returns>StandardSyritiaStatusBarPanel实例</returns>
        public override SyritiaStatusBarPanel CreatePanel()
        {
            StandardSyritiaStatusBarPanel panel = new StandardSyritiaStatusBarPanel(this.framework);
            // Appends at the end and records no merge number.
            this.InnerList.Add(panel);
            return panel;
        }
        #region SyritiaStatusBarPanelCollection2Members
        ISyritiaStatusBarPanel2 ISyritiaStatusBarPanelCollection2.CreatePanel()
        {
            // Int32.MaxValue is never less than a stored number, so the panel always goes last,
            // after any earlier MaxValue panels.
            return (this as ISyritiaStatusBarPanelCollection2).CreatePanel(Int32.MaxValue);
        }

        ISyritiaStatusBarPanel2 ISyritiaStatusBarPanelCollection2.CreatePanel(int mergeOrder)
        {
            // Equal numbers keep creation order. With stored [10, 20], a new 15 lands at index 1,
            // while a new 20 finds nothing greater and is appended after the existing 20.
            var mergeOrderPosition = -1;
            for (int i = 0; i < this.mergeOrder.Count; i++)
            {
                if (mergeOrder < this.mergeOrder[i])
                {
                    mergeOrderPosition = i;
                    break;
                }
            }

            var panel = new StandardSyritiaStatusBarPanel(this.framework);
            if (mergeOrderPosition >= 0)
            {
                this.mergeOrder.Insert(mergeOrderPosition, mergeOrder);
                // The panel goes into InnerList at the same index the number took in mergeOrder.
                this.InnerList.Insert(mergeOrderPosition, panel);
            }
            else
            {
                this.mergeOrder.Add(mergeOrder);
                this.InnerList.Add(panel);
            }
            return panel;
        }

        ISyritiaStatusBarPanel2 ISyritiaStatusBarPanelCollection2.this[int index]
        {
            // The as cast returns null for a stored item that is not an ISyritiaStatusBarPanel2.
            get { return this.InnerList[index] as ISyritiaStatusBarPanel2; }
        }

        /// <summary>
        /// 返回IEnumerator接口是提供对结果集进行迭代访问
        /// </summary>
        /// <returns>GetEnumerator().</returns>
        public new IEnumerator<ISyritiaStatusBarPanel2> GetEnumerator()
        {
            // Returns a snapshot of the panels. Items that are not ISyritiaStatusBarPanel2 would
            // throw InvalidCastException here.
            List<ISyritiaStatusBarPanel2> list = new List<ISyritiaStatusBarPanel2>(this.Count);
            foreach (ISyritiaStatusBarPanel2 panel in this.InnerList)
            {
                list.Add(panel);
            }
            return list.GetEnumerator();
        }
        #endregion
    }
}
