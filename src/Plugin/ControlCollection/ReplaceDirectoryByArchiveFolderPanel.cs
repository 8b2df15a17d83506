/*
 * A user control that edits one pair made of an original directory and its replacement. The
 * DirectoryOriginal and DirectoryReplace properties read and write the two text boxes directly, so
 * the boxes themselves are the only storage. Each browse button opens a folder dialog that starts
 * at the box's current text, or at DirectoryInitial if the box is empty. The result then becomes
 * the new DirectoryInitial. The delete button raises ClearCtrl so that a container can remove the
 * panel.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace qualelia.DBSyncPlugin.Plugin.ControlCollection
{
    public partial class ReplaceDirectoryByArchiveFolderPanel : UserControl, IReplaceDirectoryByArchiveFolder
    {
        /// <summary>
        /// This is the start folder for browsing when a box is empty. It is overwritten with the
        /// box's contents after each browse.
        /// </summary>
        public string DirectoryInitial {set; get;}
        public string DirectoryOriginal { get { return tb_dirOriginal.Text; } 
                                          set { tb_dirOriginal.Text = value; } 
                                        }
        public string DirectoryReplace  { get { return tb_dirReplace.Text; } 
                                          set { tb_dirReplace.Text = value; } 
                                        }

        public void Set(string originalDirectory, string replaceDirectory)
        {
            DirectoryOriginal = originalDirectory;
            DirectoryReplace = replaceDirectory;
        }
        /// <summary>
        /// Starting with an empty handler means Invoke never meets a null delegate, even with no
        /// subscribers.
        /// </summary>
        public event EventHandler ClearCtrl = (e,t) => { return; };

        public ReplaceDirectoryByArchiveFolderPanel() { InitializeComponent(); }

        public ReplaceDirectoryByArchiveFolderPanel(string originalDirectory, string replaceDirectory)
        {
            InitializeComponent();
            this.Set(originalDirectory, replaceDirectory);
        }

        private void btn_AddArchiveFolder_Click(object sender, EventArgs e)
        {
            tb_dirOriginal.Text =OpenFolderBrowser(String.IsNullOrEmpty(tb_dirOriginal.Text)?DirectoryInitial: tb_dirOriginal.Text);
            DirectoryInitial = tb_dirOriginal.Text;
        }
        private string OpenFolderBrowser(string directoryInitial)
        {
            FolderBrowserDialog fb = new FolderBrowserDialog();
            // A path that does not exist, or that is null or empty, becomes an empty SelectedPath,
            // so the dialog opens at its default location.
            var selDir = Directory.Exists(directoryInitial) ? directoryInitial : "";
            fb.SelectedPath = selDir;
            if (fb.ShowDialog() == DialogResult.OK)
                return fb.SelectedPath;
            // On cancel the starting value comes back. For example, an empty box with
            // DirectoryInitial "C:\a" gets "C:\a" written into it.
            return  directoryInitial;
        }

        private void btn_BrowsFolderR_Click(object sender, EventArgs e)
        {
            tb_dirReplace.Text = OpenFolderBrowser(String.IsNullOrEmpty(tb_dirReplace.Text) ? DirectoryInitial : tb_dirReplace.Text);
            DirectoryInitial = tb_dirReplace.Text;
        }

        private void btn_delete_ctrl_Click(object sender, EventArgs e)
        {
            // Handlers receive the panel as sender and null event args.
            ClearCtrl.Invoke(this, null);
        }
    }
}
