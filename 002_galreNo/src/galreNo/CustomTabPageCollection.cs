/*
 * Keeps a tab control's pages typed as ChromeTabPage while still storing them in the standard
 * TabControl page list. Every overload and IList<ChromeTabPage> member forwards to the base
 * collection and casts pages back to ChromeTabPage on the way out. Removal is the one path with a
 * hook: a cancelable TabPageRemoving event, built by OnTabPageRemoving, can veto taking a page
 * out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace galreNo
{
    public class CustomTabPageCollection : TabControl.TabPageCollection, IList<ChromeTabPage>
    {
        private ChromeTabControl owner;

        public event EventHandler<TabPageCancelEventArgs> TabPageRemoving;
        /// <summary>
        /// The owner is passed to the base so pages added here become the owner's tabs.
        /// </summary>
        public CustomTabPageCollection(ChromeTabControl owner)
            : base(owner)
        {
            this.owner = owner;
        }
        public ChromeTabPage FindByName(string name)
        {
            foreach (ChromeTabPage page in this)
            {
                // The name match ignores case, so "Home" finds a page named "home". The first
                // match wins, and null is returned when nothing matches.
                if (page.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
                {
                    return page;
                }
            }
            return null;
        }
        /// <summary>
        /// This overload goes through Add(ChromeTabPage), so the new page is also painted white.
        /// </summary>
        public ChromeTabPage Add(string text, System.Windows.Forms.Control content)
        {
            ChromeTabPage page = new ChromeTabPage(text);
            page.Controls.Add(content);
            Add(page);
            return page;
        }
        public ChromeTabPage Add(string text)
        {
            ChromeTabPage page = new ChromeTabPage(text);
            // This overload calls base.Add directly, so the page keeps its own BackColor. The
            // three-argument overload does the same.
            base.Add(page);
            return page;
        }
        public ChromeTabPage Add(string name, string text, System.Windows.Forms.Control content)
        {
            ChromeTabPage page = new ChromeTabPage(text);
            page.Name = name;
            page.Controls.Add(content);
            base.Add(page);
            return page;
        }
        public void Add(ChromeTabPage value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            // Every page added through this overload gets a white background before it joins the
            // control.
            value.BackColor = System.Drawing.Color.White;
            base.Add(value);
        }
        public int IndexOf(ChromeTabPage page)
        {
            return base.IndexOf(page);
        }
        public void Insert(int index, ChromeTabPage tabPage)
        {
            base.Insert(index, tabPage);
        }
        public bool Remove(ChromeTabPage value)
        {
            // Handlers run only for a non-null page that is already in the collection. A true
            // result means a handler set Cancel, and the page stays.
            if (value != null && Contains(value) && OnTabPageRemoving(value))
            {
                return false;
            }
            // When the event is not canceled, or is not raised at all, the base removal runs and
            // true is returned.
            base.Remove(value);
            return true;
        }
        public bool Contains(ChromeTabPage page)
        {
            return base.Contains(page);
        }
        public void CopyTo(ChromeTabPage[] array, int arrayIndex)
        {
            // Writes Count entries starting at arrayIndex. For example, 3 pages with arrayIndex 2
            // fill slots 2 to 4.
            for (int i = 0; i < Count; i++)
            {
                array[arrayIndex + i] = (ChromeTabPage)this[i];
            }
        }
        /// <summary>
        /// Hides the base enumerator so foreach yields ChromeTabPage. A page of another type would
        /// throw on the cast.
        /// </summary>
        public new IEnumerator<ChromeTabPage> GetEnumerator()
        {
            IEnumerator enumerator = base.GetEnumerator();
            while (enumerator.MoveNext())
            {
                yield return (ChromeTabPage)enumerator.Current;
            }
        }
        ChromeTabPage IList<ChromeTabPage>.this[int index]
        {
            get
            {
                return (ChromeTabPage)base[index];
            }
            set
            {
                base[index] = value;
            }
        }

        protected virtual bool OnTabPageRemoving(ChromeTabPage page)
        {
            EventHandler<TabPageCancelEventArgs> handler = TabPageRemoving;
            TabPageCancelEventArgs e = new TabPageCancelEventArgs(page);
            if (handler != null)
            {
                handler(this, e);
            }
            // Cancel starts false, so with no subscribers the removal goes ahead.
            return e.Cancel;
        }
    }
    public class TabPageCancelEventArgs : EventArgs
    {
        public ChromeTabPage Page { get; private set; }
        public bool Cancel { get; set; }
        public TabPageCancelEventArgs(ChromeTabPage page)
        {
            Page = page;
            Cancel = false;
        }
    }
}
