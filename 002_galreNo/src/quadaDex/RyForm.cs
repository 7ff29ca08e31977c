/*
 * Controls how forms appear: ShowOne keeps one open form per exact type, ShowNoActiveWindow gives
 * focus back to the form that was active, and ModalForm blocks on ShowDialog and then raises
 * OnDialogResult with its result.
 */
using System.Windows.Forms;

namespace quadaDex
{
    /// <summary>
    /// 窗体操作
    /// </summary>
    public class RyForm
    {
        /// <summary>
        /// 同类窗体只显示一个:已打开时激活并返回它,否则显示传入的窗体
        /// </summary>
        public static Form ShowOne(Form frm)
        {
            foreach (Form item in Application.OpenForms)
            {
                // When another form of the same type is open, the passed form is disposed, so
                // callers must use the returned form rather than their own reference.
                if (item.GetType() == frm.GetType() && item != frm)
                {
                    frm.Dispose();
                    item.Activate();
                    return item;
                }
            }
            frm.Show();
            return frm;
        }
        /// <summary>
        /// 显示窗体但不抢走当前活动窗体的焦点
        /// </summary>
        public static void ShowNoActiveWindow(Form frm)
        {
            Form active = Form.ActiveForm;
            frm.Show();
            if (active != null && active != frm)
            {
                active.Activate();
            }
        }
    }
    /// <summary>
    /// 模态显示一个窗体,关闭后以它的结果激发OnDialogResult
    /// </summary>
    public class ModalForm
    {
        public delegate void DialogResultHandler(object sender, DialogResult dr);
        public event DialogResultHandler OnDialogResult;
        private readonly Form owner;
        private readonly Form content;
        public ModalForm(Form owner, Form content)
        {
            this.owner = owner;
            this.content = content;
        }
        public DialogResult ShowModal()
        {
            DialogResult dr = owner == null ? content.ShowDialog() : content.ShowDialog(owner);
            // The event fires after the dialog closes and before the result goes back to the
            // caller.
            OnDialogResult?.Invoke(this, dr);
            return dr;
        }
    }
}
