/*
 * Switches a Windows Forms form's text between English and Chinese at runtime. It sets the current
 * thread's UI culture, then reloads each "Name.Text" string from the form type's resources.
 * ApplyCulture updates the form title and passes each top-level control to ChangeLanguage, which
 * recurses into container controls and walks menu and status strip items. Text with no resource
 * entry is left unchanged, and any exception is reported as a false return.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Resources;
using System.Threading;
using System.Globalization;

namespace RfidController
{
public static class UICulture
    {
        /// <summary>
        /// The member names themselves are passed to CultureInfo as culture names, so renaming a
        /// member changes which culture is requested.
        /// </summary>
        public enum CultureName { EN = 0, ZH = 1 }

        /// <summary>
        /// 根据不同的语言，加载相应的资源文件
        /// </summary>
        /// <param name="form">要切换语言的窗体</param>
        /// <param name="name">目标语言</param>
        public static bool ApplyCulture(Form form, CultureName name)
        {
            try
            {
                //为指定当前线程创建给定名称的CultureInfo类
                string newName = Enum.GetName(typeof(CultureName), name);
                
                // This has to come before the lookups below, because GetString without a culture
                // argument reads the current UI culture.
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(newName);

                //为窗体类型初始化Windows窗体资源管理器
                ResourceManager manager = new ResourceManager(form.GetType());

                //在窗体上为各控件绑定新的文本资源
                form.Text = manager.GetString("$this.Text") ?? form.Text;

                // Only top-level controls are visited here; ChangeLanguage handles nested ones.
                foreach (Control ctrl in form.Controls)
                {
                    ChangeLanguage(ctrl, manager);
                }
                form.ResumeLayout(false);
                form.PerformLayout();
            }
            catch
            {
                // Controls handled before the failure keep their new text, and the thread culture
                // stays as set.
                return false;
            }
            return true;
        }

        private static void ChangeLanguage(Control control, ResourceManager rm)
        {
            string resourceName = rm.GetString(control.Name + ".Text");
            // A null or empty resource keeps the existing text, so untranslated controls are
            // unaffected.
            control.Text = (resourceName != null && resourceName != string.Empty) ? resourceName : control.Text;

            // Only children of these container types are visited; controls nested inside any other
            // type keep their old text.
            if (control is TableLayoutPanel || control is GroupBox || control is TabControl || control is Panel || control is SplitContainer)
            {
                foreach (Control ctrl in control.Controls)
                {
                    ChangeLanguage(ctrl, rm);
                }
            }

            if (control is MenuStrip)
            {
                foreach (ToolStripItem item in ((MenuStrip)control).Items)
                {
                    //设置菜单顶项的文本
                    resourceName = rm.GetString(item.Name + ".Text");
                    item.Text = (resourceName != null && resourceName != string.Empty) ? resourceName : item.Text;

                    // Only one level of drop-down items is handled, so deeper submenus keep their
                    // text.
                    if (item is ToolStripMenuItem)
                    {
                        //设置菜单子项的文本
                        foreach (ToolStripItem subItem in ((ToolStripMenuItem)item).DropDownItems)
                        {
                            resourceName = rm.GetString(subItem.Name + ".Text");
                            subItem.Text = (resourceName != null && resourceName != string.Empty) ? resourceName : subItem.Text;
                        }
                    }
                }
            }

            if (control is StatusStrip)
            {
                foreach (ToolStripItem item in ((StatusStrip)control).Items)
                {
                    //设置状态栏项的文本
                    resourceName = rm.GetString(item.Name + ".Text");
                    item.Text = (resourceName != null && resourceName != string.Empty) ? resourceName : item.Text;
                }
            }
        }
    }  
}
