/*
 * Holds the program's user-interface texts as string properties of one bindable object and keeps
 * them in step with the current language. Each text property carries an English DefaultValue and a
 * GermanAttribute text. A shared instance is filled through LanguageFactory.FillInstance when it
 * is built and again on every G.CurrentLanguageChanged event. After each fill, a PropertyChanged
 * notice goes out for every public property, so bound views reread their text. Helper methods
 * build per-language setting names from the lowercase culture name to find links and a manual name
 * by reflection. WriteLanguageFiles goes the other way: it gathers the attribute texts and merges
 * them into default.lang and de.lang files.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using AbFlexTrans;
using System.IO;
using AbSettings;
using System.Reflection;
using AbSettingsKeeper;
using MovieCut.ViewModel;
using AbGui.Converters;

namespace MovieCut.Utils
{
    /// <summary>
    /// Bindable text container in which every text property is keyed by its own name. That name is
    /// what G.Language.GetEntry and the .lang dictionaries in WriteLanguageFiles look up. Renaming
    /// a property therefore changes its key, and any translation stored under the old name is no
    /// longer found.
    /// </summary>
    public class Language : INotifyPropertyChanged
    {
        /// <summary>
        /// Shared instance handed out by Instance. The constructor also assigns it on every call,
        /// so the newest Language object created, by any caller, is what Instance returns
        /// afterwards.
        /// </summary>
        private static Language _instance;

        /// <summary>
        /// Static constructor, so the assignment runs once per process, before the first instance
        /// or static member of Language is used. The converter thus learns typeof(Language) even
        /// when an instance is created directly rather than through Instance.
        /// </summary>
        static Language()
        {
            //we need this for wpf converter activation
            StringToLocalizedStringFormatConverter.DefaultLanguageTypeToApplyToConversions = typeof(Language);
        }

        /// <summary>
        /// Pattern for every text property in this class. DefaultValue holds the English text and
        /// GermanAttribute the German one. Their order on a property does not matter, because
        /// WriteLanguageFiles finds each one by attribute type. The setter stays public because
        /// WriteLanguageFiles assigns values through reflection and skips properties that cannot be
        /// written.
        /// </summary>
        [GermanAttribute("Wählen Sie eine Videodatei aus")]
        [DefaultValue("Select a video file")]
        public String FileDialogTitle
        {
            get;
            set;
        }

        /// <summary>
        /// In pairs such as DragOnlyOneFile and DragOnlyOneFileHint, the Hint property holds the
        /// shorter text. Both are separate keys, so each needs its own entry in the language files.
        /// </summary>
        [DefaultValue("You could add only one Video!")]
        [GermanAttribute("Sie dürfen nur ein Video einfügen!")]
        public String DragOnlyOneFile
        {
            get;
            set;
        }

        /// <summary>
        /// Like every text here, this is a separate key even when its wording resembles another
        /// property's. Entries are matched by name, never by text.
        /// </summary>
        [GermanAttribute("Vorschau vorbereiten")]
        [DefaultValue("Prepare preview")]
        public String PreparePreview
        {
            get;
            set;
        }

        [GermanAttribute("Keine Multiauswahl erlaubt!")]
        [DefaultValue("No multiselection enebled!")]
        public String DragOnlyOneFileHint
        {
            get;
            set;
        }

        [DefaultValue("Import new video")]
        [GermanAttribute("Neues Video importieren")]
        public String AddVideo
        {
            get;
            set;
        }
        /// <summary>
        /// The FileNotFound and FileNotFoundHint pair follows the message-and-short-title layout:
        /// the first holds a full sentence and the Hint a few words.
        /// </summary>
        [GermanAttribute("Die angeforderte Datei wurde nicht gefunden!")]
        [DefaultValue("The requested file was not found!")]
        public String FileNotFound
        {
            get;
            set;
        }
        [GermanAttribute("Datei nicht gefunden")]
        [DefaultValue("File not found")]
        public String FileNotFoundHint
        {
            get;
            set;
        }
        /// <summary>
        /// The property name and its text differ here: the key is Undo and the shown text is Reset.
        /// Views bind to the name, so the wording can change without touching any binding.
        /// </summary>
        [GermanAttribute("Zurücksetzen")]
        [DefaultValue("Reset")]
        public String Undo
        {
            get;
            set;
        }
        [GermanAttribute("Anfangszeit")]
        [DefaultValue("Begin time")]
        public String BeginTime
        {
            get;
            set;
        }
        [GermanAttribute("Endzeit")]
        [DefaultValue("End time")]
        public String EndTime
        {
            get;
            set;
        }
        [DefaultValue("Upload")]
        [GermanAttribute("Hochladen")]
        public String Upload
        {
            get;
            set;
        }
        /// <summary>
        /// The LoadStatus group holds progress texts. English and German versions end in different
        /// numbers of dots, and WriteLanguageFiles copies each attribute value into the files
        /// unchanged.
        /// </summary>
        [DefaultValue("Open video...")]
        [GermanAttribute("Video öffnen...")]
        public String LoadStatusOpen
        {
            get;
            set;
        }
        [DefaultValue("Process video file.....")]
        [GermanAttribute("Video bearbeiten....")]
        public String LoadStatusApply
        {
            get;
            set;
        }
        [GermanAttribute("Video hinzufügen....")]
        [DefaultValue("Joining video.....")]
        public String JoiningVideo
        {
            get;
            set;
        }
        [DefaultValue("Show video")]
        [GermanAttribute("Video anzeigen")]
        public String ShowUrl
        {
            get;
            set;
        }
        /// <summary>
        /// UploadSuccessfull, UploadUnsuccessfull and UploadUnsuccessfullHint form a result set.
        /// The unsuccessful pair follows the message-and-hint layout.
        /// </summary>
        [GermanAttribute("Video erfolgreich hochgeladen!")]
        [DefaultValue("Video successfully uploaded!")]
        public String UploadSuccessfull
        {
            get;
            set;
        }
        [DefaultValue("Video has been not uploaded!")]
        [GermanAttribute("Video wurde nicht hochgeladen!")]
        public String UploadUnsuccessfull
        {
            get;
            set;
        }
        [DefaultValue("Please check your internet connection!")]
        [GermanAttribute("Bitte die Internetverbindung überprüfen!")]
        public String UploadUnsuccessfullHint
        {
            get;
            set;
        }
        [GermanAttribute("Video schneiden..")]
        [DefaultValue("Trim video.....")]
        public String LoadStatusTrim
        {
            get;
            set;
        }
        [GermanAttribute("Video anpassen..")]
        [DefaultValue("Adjust video.....")]
        public String LoadStatusJoin
        {
            get;
            set;
        }
        [GermanAttribute("Videos zusammenführen..")]
        [DefaultValue("Merge videos.....")]
        public String LoadStatusMerge
        {
            get;
            set;
        }
        /// <summary>
        /// From here on, some properties are declared with lowercase string. It is the same
        /// System.String type, so the String-type check in WriteLanguageFiles treats them like the
        /// rest.
        /// </summary>
        [DefaultValue("Crop video.....")]
        [GermanAttribute("Video skalieren..")]
        public string LoadStatusCrop
        {
            get;
            set;
        }
        [DefaultValue("Add audio trace.....")]
        [GermanAttribute("Audiospur einfügen..")]
        public string LoadStatusMap
        {
            get;
            set;
        }
        [GermanAttribute("Auflösung anpassen.....")]
        [DefaultValue("Adjust resolution..")]
        public string LoadStatusAdjustResolution
        {
            get;
            set;
        }
        [DefaultValue("Detect shakiness.....")]
        [GermanAttribute("Wackeligkeit ermitteln..")]
        public string LoadStatusDetectShakiness
        {
            get;
            set;
        }
        [GermanAttribute("Overlay hinzufügen..")]
        [DefaultValue("Add overlay...")]
        public string LoadStatusApplyOverlay
        {
            get;
            set;
        }
        [DefaultValue("Deshake video.....")]
        [GermanAttribute("Video stabilisieren..")]
        public string LoadStatusDeshake
        {
            get;
            set;
        }
        [GermanAttribute("Video hochladen..")]
        [DefaultValue("Upload video.....")]
        public string LoadStatusYoutubeUpload
        {
            get;
            set;
        }
        [DefaultValue("Processing functions")]
        [GermanAttribute("Bearbeitungsfunktionen")]
        public String ProcessingFunctions
        {
            get;
            set;
        }
        /// <summary>
        /// Cutout carries "Keep selected range" and Trim, below, carries "Trim selected range". The
        /// names stay fixed as keys while the texts describe the action shown to the user.
        /// </summary>
        [GermanAttribute("Bereich behalten")]
        [DefaultValue("Keep selected range")]
        public String Cutout
        {
            get;
            set;
        }
        [DefaultValue("Trim selected range")]
        [GermanAttribute("Bereich entfernen")]
        public String Trim
        {
            get;
            set;
        }
        [GermanAttribute("Bild-Overlay einfügen")]
        [DefaultValue("Add image overlay")]
        public String AddOverlay
        {
            get;
            set;
        }
        [DefaultValue("Remove image overlay")]
        [GermanAttribute("Bild-Overlay entfernen")]
        public String RemoveOverlay
        {
            get;
            set;
        }
        [GermanAttribute("Video hinzufügen")]
        [DefaultValue("Join video")]
        public String JoinVideo
        {
            get;
            set;
        }
        [DefaultValue("Fade in")]
        [GermanAttribute("Einblenden")]
        public String FadeIn
        {
            get;
            set;
        }
        [GermanAttribute("Overlay aktiviert")]
        [DefaultValue("Overlay active")]
        public String OverlayActivated
        {
            get;
            set;
        }
        /// <summary>
        /// The settings-screen labels start here. FlushTempFolder and OutputFolder are keys whose
        /// texts speak of a working directory. The trailing colon in OutputFolder belongs to the
        /// text itself.
        /// </summary>
        [GermanAttribute("Arbeitsordner nach Speichern leeren")]
        [DefaultValue("Flush working directory after saving file")]
        public String FlushTempFolder
        {
            get;
            set;
        }
        [GermanAttribute("Arbeitsverzeichnis:")]
        [DefaultValue("Working Directory:")]
        public String OutputFolder
        {
            get;
            set;
        }
        [DefaultValue("Fade out")]
        [GermanAttribute("Ausblenden")]
        public String FadeOut
        {
            get;
            set;
        }
        [GermanAttribute("Video aufhellen")]
        [DefaultValue("Brighten video")]
        public String Brighten
        {
            get;
            set;
        }
        [DefaultValue("Dim video")]
        [GermanAttribute("Video abdunkeln")]
        public String Dim
        {
            get;
            set;
        }
        [DefaultValue("Deshake video")]
        [GermanAttribute("Video stabilisieren")]
        public String Deshake
        {
            get;
            set;
        }
        /// <summary>
        /// RightRotate and LeftRotate use abbreviated texts. The full wording lives in
        /// RightRotateTip and LeftRotateTip further down.
        /// </summary>
        [DefaultValue("Rotate R.")]
        [GermanAttribute("R. drehen")]
        public String RightRotate
        {
            get;
            set;
        }
        /// <summary>
        /// This key is spelled differently from UploadSuccessfull above. It is therefore an
        /// independent entry with its own text, and a binding to one does not pick up the other.
        /// </summary>
        [GermanAttribute("Erfolgreich hochgeladen!")]
        [DefaultValue("Upload successfull!")]
        public String UplaodSuccessfull
        {
            get;
            set;
        }
        [GermanAttribute("Hochladen fehlgeschlagen!")]
        [DefaultValue("Upload failed!")]
        public String UploadFailed
        {
            get;
            set;
        }
        [DefaultValue("Please check your credentials and your internet connectivity!")]
        [GermanAttribute("Bitte überprüfen Sie Ihre Benutzerdaten bzw. Internetverbindung!")]
        public String UploadFailedHint
        {
            get;
            set;
        }
        [GermanAttribute("Sprache ändern")]
        [DefaultValue("Change language")]
        public String ChangeLanguage
        {
            get;
            set;
        }
        [GermanAttribute("L. drehen")]
        [DefaultValue("Rotate L.")]
        public String LeftRotate
        {
            get;
            set;
        }
        [DefaultValue("Extract frame")]
        [GermanAttribute("Bild extrahieren")]
        public String Extract
        {
            get;
            set;
        }
        [GermanAttribute("Speicherfunktionen")]
        [DefaultValue("Save functions")]
        public String SaveFunctions
        {
            get;
            set;
        }
        [GermanAttribute("Filterfunktionen")]
        [DefaultValue("Filter functions")]
        public String FilterFunctions
        {
            get;
            set;
        }
        [DefaultValue("Brightness")]
        [GermanAttribute("Helligkeit")]
        public String Brightness
        {
            get;
            set;
        }
        [GermanAttribute("Wackeligkeitsgrad")]
        [DefaultValue("Shakiness level")]
        public String ShakinessLevel
        {
            get;
            set;
        }
        [GermanAttribute("Glättungsgrad")]
        [DefaultValue("Smoothing level")]
        public String SmoothingLevel
        {
            get;
            set;
        }
        /// <summary>
        /// Low, Medium and High are generic level labels. Because they are single keys, each is
        /// shared by every control that binds to it, such as the shakiness and smoothing level
        /// choices.
        /// </summary>
        [DefaultValue("Low")]
        [GermanAttribute("Niedrig")]
        public String Low
        {
            get;
            set;
        }

        [DefaultValue("Medium")]
        [GermanAttribute("Mittle")]
        public String Medium
        {
            get;
            set;
        }

        [DefaultValue("High")]
        [GermanAttribute("Hoch")]
        public String High
        {
            get;
            set;
        }
        [GermanAttribute("Video-Schärfen")]
        [DefaultValue("Video sharpness")]
        public String SharpnessLevel
        {
            get;
            set;
        }
        [GermanAttribute("Kontrast")]
        [DefaultValue("Contrast")]
        public String Contrast
        {
            get;
            set;
        }
        [GermanAttribute("Ausführen und Hochladen")]
        [DefaultValue("Execute and upload")]
        public String ExecuteAndYoutubeUpload
        {
            get;
            set;
        }
        /// <summary>
        /// ExecuteAndSaveTo and ExecuteAndYoutubeUpload are separate keys. A change to one wording
        /// leaves the other untouched.
        /// </summary>
        [DefaultValue("Execute and save")]
        [GermanAttribute("Ausführen und speichern")]
        public String ExecuteAndSaveTo
        {
            get;
            set;
        }
        [GermanAttribute("Ihre Bearbeitung war erfolgreich! Wie wollen Sie fortfahren?")]
        [DefaultValue("Your processing was successfull! How do you want to proceed?")]
        public String NotificationText
        {
            get;
            set;
        }
        [GermanAttribute("Ihr Video befindet sich unter folgendem Link:")]
        [DefaultValue("Your video is available under following link:")]
        public String NotificationTextYoutube
        {
            get;
            set;
        }
        [GermanAttribute("Sie können das Video nicht mit sich selbst zusammenführen!")]
        [DefaultValue("You cannot join the video with itself!")]
        public String JoinWithItSelf
        {
            get;
            set;
        }
        [DefaultValue("Play processed file")]
        [GermanAttribute("Bearbeitete Datei abspielen")]
        public String PlayFile
        {
            get;
            set;
        }
        /// <summary>
        /// The product name is part of the text itself, not a placeholder. Changing it means
        /// editing both attribute texts and every language file entry.
        /// </summary>
        [GermanAttribute("Dieses Video ist bereits in MovieCut vorhanden! Bitte wählen Sie eine andere Datei aus.")]
        [DefaultValue("This video is already available in MovieCut! Please choose another file.")]
        public String FileAlreadyExists
        {
            get;
            set;
        }
        [GermanAttribute("Video bereits vorhanden")]
        [DefaultValue("Video already existing")]
        public String FileAlreadyExistsHint
        {
            get;
            set;
        }
        /// <summary>
        /// The limit of 3 is written into both the message and its hint as plain text rather than
        /// formatted in. Any change to the allowed count has to be mirrored in these four texts.
        /// </summary>
        [GermanAttribute("Leider sind nur 3 Video zum Hinzufügen aus Performanzgründen erlaubt!")]
        [DefaultValue("Only 3 files are allowed to be joined because of performance purposes.")]
        public String MaxFilesToJoinReached
        {
            get;
            set;
        }
        [GermanAttribute("3 Dateien sind bereits hinzugefügt worden")]
        [DefaultValue("3 files are already joined")]
        public String MaxFilesToJoinReachedHint
        {
            get;
            set;
        }
        [GermanAttribute("Bearbeitete Datei anzeigen")]
        [DefaultValue("Show processed file")]
        public String ShowFile
        {
            get;
            set;
        }
        /// <summary>
        /// Join and JoinVideo carry the same English text but are two keys. The German texts differ
        /// only in the capital letter of Hinzufügen.
        /// </summary>
        [DefaultValue("Join video")]
        [GermanAttribute("Video Hinzufügen")]
        public String Join
        {
            get;
            set;
        }
        [GermanAttribute("Sepia anwenden")]
        [DefaultValue("Apply sepia")]
        public String Sepia
        {
            get;
            set;
        }
        [GermanAttribute("Vollversion")]
        [DefaultValue("Full version")]
        public String FullVersionHint
        {
            get;
            set;
        }
        [GermanAttribute("Bearbeitete Datei verschieben")]
        [DefaultValue("Relocate processed file")]
        public String RelocateFile
        {
            get;
            set;
        }
        [GermanAttribute("Datei zu MovieCut importieren")]
        [DefaultValue("Import processed file to MovieCut")]
        public String ImportFile
        {
            get;
            set;
        }
        [GermanAttribute("Wollen Sie diese Datei überschreiben?")]
        [DefaultValue("Do you want to overwrite this file?")]
        public String FileExists
        {
            get;
            set;
        }
        /// <summary>
        /// Long message texts such as this one are single entries. Line wrapping is left to the
        /// view that shows them.
        /// </summary>
        [GermanAttribute("Diese Anwendung wurde mit Admin-Rechten gestartet! Drag&Drop kann evtl. nicht funktionieren! Bitte benutzen Sie stattdessen das Import-Button.")]
        [DefaultValue("This application was started with admin rights! Drag&Drop will probably not work! Please use the import button instead.")]
        public String AppRunsAsAdmin
        {
            get;
            set;
        }
        [GermanAttribute("Anwendung mit Admin-Rechten!")]
        [DefaultValue("Application with admin rights!")]
        public String AppRunsAsAdminHint
        {
            get;
            set;
        }
        [GermanAttribute("MovieCut startet gleich mit dem zuletzt eingefügten Video neu!")]
        [DefaultValue("MovieCut will restart with the last video file!")]
        public String RestartAppMessage
        {
            get;
            set;
        }
        [GermanAttribute("MovieCut startet neu!")]
        [DefaultValue("MovieCut restarts!")]
        public String RestartAppHint
        {
            get;
            set;
        }
        [GermanAttribute("Gleichnamige Datei vorhanden!")]
        [DefaultValue("File with same name already exists!")]
        public String FileExistsHint
        {
            get;
            set;
        }
        /// <summary>
        /// FileIsEmpty and FileNotAvailable each have a Hint partner. The partner of
        /// FileNotAvailable sits after ErrorEnconteredHint rather than directly after it, and order
        /// does not matter for key lookup.
        /// </summary>
        [DefaultValue("This file was not properly processed. Please try it again")]
        [GermanAttribute("Diese Datei wurde nicht ordnungsgemäss bearbeitet. Bitte versuchen Sie es nochmal")]
        public String FileIsEmpty
        {
            get;
            set;
        }
        [DefaultValue("File is empty!")]
        [GermanAttribute("Datei ist leer!")]
        public String FileIsEmptyHint
        {
            get;
            set;
        }
        [DefaultValue("This file was not created due to internal errors!")]
        [GermanAttribute("Diese Datei wurde nicht erstellt aufgrund interner Fehler!")]
        public String FileNotAvailable
        {
            get;
            set;
        }
        [DefaultValue("Due to internal error the playback will be interrupted! Please try to play the video file again.")]
        [GermanAttribute("Aufgrund eines internen Fehlers wird die Wiedergabe an dieser Stelle leider unterbrochen! Bitte versuchen Sie die Datei nochmal neu abzuspielen.")]
        public String ErrorEncontered
        {
            get;
            set;
        }
        [GermanAttribute("Wiedergabefehler")]
        [DefaultValue("Playback error")]
        public String ErrorEnconteredHint
        {
            get;
            set;
        }
        [GermanAttribute("Datei existiert nicht!")]
        [DefaultValue("File is not available!")]
        public String FileNotAvailableHint
        {
            get;
            set;
        }
        [GermanAttribute("Der Bearbeitungsprozess ist leider fehlgeschlagen! Bitte versuchen Sie es erneut.")]
        [DefaultValue("The process has crashed! Please try it again.")]
        public String ProcessCrashed
        {
            get;
            set;
        }
        [GermanAttribute("Prozess fehlgeschlagen!")]
        [DefaultValue("Process crashed!")]
        public String ProcessCrashedHint
        {
            get;
            set;
        }
        /// <summary>
        /// The upload dialog group starts here: prompt, Username, Password, Public, Tags and
        /// SaveUsername. These hold only labels, not any credential values.
        /// </summary>
        [GermanAttribute("Bitte geben Sie Ihre Benutzerdaten ein:")]
        [DefaultValue("Please type in your user credentials:")]
        public String YoutubeUploadHint
        {
            get;
            set;
        }
        [GermanAttribute("Benutzername")]
        [DefaultValue("Username")]
        public String Username
        {
            get;
            set;
        }
        [GermanAttribute("Passwort")]
        [DefaultValue("Password")]
        public String Password
        {
            get;
            set;
        }
        [GermanAttribute("Öffentlich")]
        [DefaultValue("Public")]
        public String Public
        {
            get;
            set;
        }
        [GermanAttribute("Tags")]
        [DefaultValue("Tags")]
        public String Tags
        {
            get;
            set;
        }
        [GermanAttribute("Benutzernamen speichern")]
        [DefaultValue("Save username")]
        public String SaveUsername
        {
            get;
            set;
        }
        [DefaultValue("Your username or password is invalid!")]
        [GermanAttribute("Ihr Benutzername oder Passwort ist leider falsch!")]
        public String InvalidUser
        {
            get;
            set;
        }
        [GermanAttribute("Audiospur einfügen")]
        [DefaultValue("Add audio trace")]
        public String ChangeSoundTrace
        {
            get;
            set;
        }
        /// <summary>
        /// SettingsViewTitle, MainWindow_Settings and SettingsView_Title all hold the same texts
        /// but are three keys. Each view binds its own key, so changing one leaves the others as
        /// they are.
        /// </summary>
        [GermanAttribute("Einstellungen")]
        [DefaultValue("Settings")]
        public String SettingsViewTitle
        {
            get;
            set;
        }
        [GermanAttribute("Gesamte Audiospur entfernen")]
        [DefaultValue("Remove the whole audio trace")]
        public String RemoveSoundTrace
        {
            get;
            set;
        }
        [GermanAttribute("Wählen Sie eine MP3-Datei aus")]
        [DefaultValue("Choose an MP3 file")]
        public String FileDialog2Text
        {
            get;
            set;
        }
        [GermanAttribute("Log-Datei anzeigen")]
        [DefaultValue("Show Log file")]
        public String ShowLogFile
        {
            get;
            set;
        }
        [DefaultValue("Search updates manually")]
        [GermanAttribute("Updates manuell suchen")]
        public String CheckForUpdates
        {
            get;
            set;
        }
        [DefaultValue("Look for updates automatically")]
        [GermanAttribute("Automatisch Updates suchen")]
        public String AutomaticallyLookForUpdates
        {
            get;
            set;
        }
        [DefaultValue("Never show this window again")]
        [GermanAttribute("Fenster nie wieder anzeigen")]
        public String NeverShowTutorial
        {
            get;
            set;
        }
        [GermanAttribute("Um dieses Tutorium zu öffnen, benötigen Sie einen MP4 fähigen Videoplayer.")]
        [DefaultValue("To open this tutorial you need to install a video player supporting MP4 files.")]
        public String NoVideoPlayer
        {
            get;
            set;
        }
        [GermanAttribute("Kein Videoplayer gefunden!")]
        [DefaultValue("Video player was not found!")]
        public String NoVideoPlayerHint
        {
            get;
            set;
        }
        [DefaultValue("To open this manual you need to install a PDF Viewer.")]
        [GermanAttribute("Um dieses Handbuch zu öffnen, benötigen Sie einen PDF Viewer.")]
        public String NoPdfViewer
        {
            get;
            set;
        }
        [DefaultValue("PDF Viewer was not found!")]
        [GermanAttribute("Kein PDF Viewer gefunden!")]
        public String NoPdfViewerHint
        {
            get;
            set;
        }
        /// <summary>
        /// The \n inside both texts is a C# escape, so each string holds a real line break between
        /// the warning and the tip. Long lines are otherwise left to the view.
        /// </summary>
        [DefaultValue("You have probably moved the mouse in a wrong direction or outside of the time line! Please make your selection again in order to avoid possible mistakes.\nTip: You may always move the mouse horizontally (from left to right) within the time line until the right bound at a max. To correct the selection please use the time editors.")]
        [GermanAttribute("Sie haben möglicherweise die Maus in einer falschen Richtung beim Auswählen oder außerhalb der Zeitlinie bewegt! Bitte versuchen Sie die Auswahl nochmal zu machen, um evtl. Fehler auszuschließen.\nTipp: Bewegen Sie beim Auswählen die Maus stets in horizontaler Richtung (von links nach rechts)  maximal bis zum rechten Rand der Zeitlinie hin. Nachkorrigieren können Sie mit den Time-Editoren.")]
        public String MouseOutaSelectionCanvas
        {
            get;
            set;
        }
        [GermanAttribute("Maus außerhalb der Zeitlinie!")]
        [DefaultValue("Mouse outside of the time line!")]
        public String MouseOutaSelectionCanvasHint
        {
            get;
            set;
        }
        [GermanAttribute("Fehlende Sprache?")]
        [DefaultValue("Missing language?")]
        public String LanguageMissing
        {
            get;
            set;
        }
        [GermanAttribute("Ein unerwarteter Fehler ist afgetreten! Bitte starten Sie die Anwendung neu.")]
        [DefaultValue("Unexpected error! Please restart the application.")]
        public String RebootApplication
        {
            get;
            set;
        }
        [DefaultValue("Please restart the aprogram to assert changes!")]
        [GermanAttribute("Starten Sie das Programm neu, damit die Änderungen gültig werden!")]
        public String RestartApplication
        {
            get;
            set;
        }
        [DefaultValue("Restart?")]
        [GermanAttribute("Neu starten?")]
        public String RestartApplicationHint
        {
            get;
            set;
        }
        [GermanAttribute("Wollen Sie das Video trotz ausstehenden Änderungen entfernen?")]
        [DefaultValue("Do you want to remove this video in spite of non executed changes?")]
        public String RemoveWithoutExecuting
        {
            get;
            set;
        }
        [GermanAttribute("Video entfernen?")]
        [DefaultValue("Remove video?")]
        public String RemoveWithoutExecutingHint
        {
            get;
            set;
        }
        [GermanAttribute("Wollen Sie das Programm trotz ausstehenden Änderungen schließen?")]
        [DefaultValue("Do you want to close the program in spite of non executed changes?")]
        public String CloseWithoutExecuting
        {
            get;
            set;
        }
        [DefaultValue("Close program?")]
        [GermanAttribute("Programm schließen?")]
        public String CloseWithoutExecutingHint
        {
            get;
            set;
        }
        [GermanAttribute("Bitte wählen Sie den Arbeitsordner aus")]
        [DefaultValue("Please set the working directory")]
        public String DefaultDirHint
        {
            get;
            set;
        }
        [GermanAttribute("Als Audiospur einstellen")]
        [DefaultValue("Set as audio trace")]
        public String SetAsAudiotrace
        {
            get;
            set;
        }
        [DefaultValue("Apply deshake")]
        [GermanAttribute("Stabilisierung anwenden")]
        public String ApplyDeshake
        {
            get;
            set;
        }
        [DefaultValue("Browse")]
        [GermanAttribute("Durchsuchen")]
        public String Browse
        {
            get;
            set;
        }
        [GermanAttribute("Abbrechen")]
        [DefaultValue("Cancel")]
        public String Cancel
        {
            get;
            set;
        }
        [GermanAttribute("Bestätigen")]
        [DefaultValue("Confirm")]
        public String Confirm
        {
            get;
            set;
        }
        [GermanAttribute("Mit Audiospur mischen")]
        [DefaultValue("Mix to audio trace")]
        public String MixToAudiotrace
        {
            get;
            set;
        }
        [DefaultValue("Restarting after creating video file")]
        [GermanAttribute("Neustarten nach Erstellung eines Videos")]
        public String RestartApp
        {
            get;
            set;
        }
        [GermanAttribute("Kleinste Auflösung für Videos Zusammenführung nehmen (empfohlen)")]
        [DefaultValue("Take smallest resolution for video joining (recommended)")]
        public String SmallestResolution
        {
            get;
            set;
        }
        [GermanAttribute("Langsame Bearbeitung (hohe Qualität)")]
        [DefaultValue("Slow rendering (high quality)")]
        public String SlowRendering
        {
            get;
            set;
        }
        [DefaultValue("Fast rendering (medium quality)")]
        [GermanAttribute("Schnelle Bearbeitung (mittlere Qualität)")]
        public String FastRendering
        {
            get;
            set;
        }

        [GermanAttribute("Auflösung des Hauptvideos für Videos Zusammenführung nehmen")]
        [DefaultValue("Take resolution of the main video for video joining")]
        public String MainVideoResolution
        {
            get;
            set;
        }
        [GermanAttribute("Ergebnisdateien direkt in MovieCut importieren")]
        [DefaultValue("Import directly resulting files to MovieCut")]
        public String AutoImport
        {
            get;
            set;
        }
        [DefaultValue("Reset video")]
        [GermanAttribute("Video zurücksetzen")]
        public String ResetSettings
        {
            get;
            set;
        }
        [DefaultValue("The MovieCut-Player could not play properly the video. Would you create a playable copy of this video?")]
        [GermanAttribute("Der MovieCut-Player konnte das Video nicht richtig abspielen. Wollen Sie eine abspielbare Kopie des Videos erstellen?")]
        public String PlayFailed
        {
            get;
            set;
        }
        [GermanAttribute("Video konnte nicht abgespielt werden!")]
        [DefaultValue("Unable to play video!")]
        public String PlayFailedHint
        {
            get;
            set;
        }
        [DefaultValue("Choose overlay image")]
        [GermanAttribute("Overlay-Bild auswählen")]
        public String ChooseOverlaydHint
        {
            get;
            set;
        }
        [DefaultValue("Please click the position where the overlay should be appended")]
        [GermanAttribute("Bitte klicken Sie mit der Maus an der Stelle wo das Overlay erscheinen soll")]
        public String SelectOverlayPositionHint
        {
            get;
            set;
        }
        [DefaultValue("N.B: The image overlay will be visible only after saving work!")]
        [GermanAttribute("N.B: Das Bild-Overlay wird erst nach dem Speichern sichtbar!")]
        public String OverlayVisibilityHint
        {
            get;
            set;
        }
        [GermanAttribute("Nein, ich möchte nicht die Vollversion kaufen")]
        [DefaultValue("No, i don't want to buy the Full version")]
        public String NoUpgradeHint
        {
            get;
            set;
        }
        /// <summary>
        /// ResttimeNotification2 holds the text after a day count, and ResttimeNotification1 holds
        /// the text before it. The German ResttimeNotification1 keeps trailing spaces, while the
        /// English one has none.
        /// </summary>
        [DefaultValue("day(s) left to expiration!")]
        [GermanAttribute("Tag(e) bis zum Ablauf!")]
        public String ResttimeNotification2
        {
            get;
            set;
        }
        [DefaultValue("No, i keep rather the Test version")]
        [GermanAttribute("Nein, ich behalte doch die Testversion")]
        public String NoFullUpgradeLink
        {
            get;
            set;
        }
        [GermanAttribute("Ja, ich will die Vollversion")]
        [DefaultValue("Yes, i want to get the Full version")]
        public String FullUpgradeButtonText
        {
            get;
            set;
        }
        [GermanAttribute("Videotutorial anzeigen")]
        [DefaultValue("Show video tutorial")]
        public String StartVideoText
        {
            get;
            set;
        }
        /// <summary>
        /// The 30-day period is plain text here and in VersionExpiredHint and Sorry30daysUp, not a
        /// placeholder. Changing the period means editing each of these texts.
        /// </summary>
        [GermanAttribute("Sie benutzen die Testversion von MovieCut. Diese Version ist nur 30 Tage gültig. Möchten Sie die Vollversion erhalten?")]
        [DefaultValue("You are using the Test version of the MovieCut. This version is only available for 30 days. Do you want to get the full version?")]
        public String ResttimeNotificationText
        {
            get;
            set;
        }
        [DefaultValue("Just")]
        [GermanAttribute("Noch  ")]
        public String ResttimeNotification1
        {
            get;
            set;
        }
        [GermanAttribute("Ein kleines Videotutorial für Sie!")]
        [DefaultValue("A small video tutorial for you!")]
        public String TutorialHint
        {
            get;
            set;
        }
        [GermanAttribute("Um Ihnen die Bedienung von MovieCut noch näher zu bringen, haben wir für Sie ein kleines Videotutorial zur Verfügung gestellt. Klicken Sie auf folgende Schaltfläche, um das Video zu starten. Bitte stellen Sie sicher, dass Sie über einen Videoplayer, der MP4 Dateien auch unterstützt, verfügen!")]
        [DefaultValue("In order to bring the usage of MovieCut nearer we have provided for you a small video tutorial. Please click the button below to launch it. please make sure you dispose of a video player which supports MP4 files!")]
        public String Tutoriadescription
        {
            get;
            set;
        }
        [DefaultValue("Your 30-days Test version is no longer available! In order to use furthermore this program please purchase the Full version. ")]
        [GermanAttribute("Die 30-Tage Testversion ist leider schon abgelaufen! Um das Programm weiterhin nutzen zu können kaufen Sie bitte die Vollversion.")]
        public String VersionExpiredHint
        {
            get;
            set;
        }
        /// <summary>
        /// Both texts end with a colon and a space, so a folder path can be appended directly after
        /// the text.
        /// </summary>
        [DefaultValue("This folder requires admin rights. You can find your result file in: ")]
        [GermanAttribute("Dieser Ordner erfordert Admin-Rechte. Ihre Ergebnisdatei finden Sie unter: ")]
        public String NoAccessRights
        {
            get;
            set;
        }
        [DefaultValue("Access denied!")]
        [GermanAttribute("Zugriff nicht erlaubt!")]
        public String NoAccessRightsHint
        {
            get;
            set;
        }
        /// <summary>
        /// The Tip group starting here holds tooltip texts. Each is its own key beside the short
        /// label it belongs to, for example UpdateTip next to CheckForUpdates.
        /// </summary>
        [DefaultValue("Search for updates")]
        [GermanAttribute("Updates suchen")]
        public String UpdateTip
        {
            get;
            set;
        }
        /// <summary>
        /// The German text matches that of ShowLogFile, while the English texts differ. The two are
        /// still independent keys.
        /// </summary>
        [GermanAttribute("Log-Datei anzeigen")]
        [DefaultValue("Open log file")]
        public String LogsTip
        {
            get;
            set;
        }
        [DefaultValue("Change program language")]
        [GermanAttribute("Programmsprache ändern")]
        public String LanguageTip
        {
            get;
            set;
        }
        [GermanAttribute("Standard-Arbeitsordner festlegen")]
        [DefaultValue("Set default working directory")]
        public String OutputFolderTip
        {
            get;
            set;
        }
        [GermanAttribute("Unterstützen Sie uns mit einer Übersetzung")]
        [DefaultValue("Support us on translating the program")]
        public String TransEditorTip
        {
            get;
            set;
        }
        [GermanAttribute("Klicken Sie hier, um ein Video zum Programm einzufügen")]
        [DefaultValue("Click here to add a video file to the program")]
        public String AddVideoTip
        {
            get;
            set;
        }
        [DefaultValue("Click here to add a voice record as audio trace to the video")]
        [GermanAttribute("Klicken Sie hier, um eine Aufnahme als Audiospur hinzufügen")]
        public String AddRecordTip
        {
            get;
            set;
        }
        [GermanAttribute("Klicken Sie hier, um eine neue Audiospur zum Video hinzuzufügen")]
        [DefaultValue("Click here to add a new audio trace to the video")]
        public String ChangeAudioTip
        {
            get;
            set;
        }
        [DefaultValue("Click here to audio trace from the video")]
        [GermanAttribute("Klicken Sie hier, um die Audiospur vom Video zu entfernen")]
        public String RemoveAudioTip
        {
            get;
            set;
        }
        [GermanAttribute("Klicken Sie hier, um die Vorschaubilder anzuzeigen")]
        [DefaultValue("Click here to show the preview frames")]
        public String ShowFramesTip
        {
            get;
            set;
        }
        [DefaultValue("Click here to reset all operations")]
        [GermanAttribute("Klicken Sie hier, um alle Operationen rückgängig zu machen")]
        public String ResetTip
        {
            get;
            set;
        }
        [GermanAttribute("Klicken Sie hier, um den ausgewählten Bereich aus dem gesamten Video herauszuschneiden und ihn in einer neuen Videodatei zu speichern")]
        [DefaultValue("Click here to cut out selected range from the whole video and to save it to new video file")]
        public String CutoutTip
        {
            get;
            set;
        }
        [GermanAttribute("Klicken Sie hier, um den ausgewählten Bereich aus dem gesamten Video abzuschneiden und den Rest des Videos in einer neuen Videodatei zu speichern")]
        [DefaultValue("Click here to trim selected range from the whole video and to save the rest of video to new video file")]
        public String TrimTip
        {
            get;
            set;
        }
        [DefaultValue("Click here to add an image overlay to the video")]
        [GermanAttribute("Klicken Sie hier, um dem Video ein Bild-Overlay hinzuzufügen")]
        public String OverlayTip
        {
            get;
            set;
        }
        [DefaultValue("Click here to add more video files to the selected video")]
        [GermanAttribute("Klicken Sie hier, um dem ausgewählten Video andere Videodateien hinzuzufügen")]
        public String JoinVideoTip
        {
            get;
            set;
        }
        [GermanAttribute("Klicken Sie hier, um den Beginn des Videos einzublenden. Diese Funktion kann nur auf Begin eines Video/-Bereiches angewendet werden!")]
        [DefaultValue("Click here to fade in the video begin. This function can only be applicated on the begin of a video or video range!")]
        public String FadeinTip
        {
            get;
            set;
        }
        [GermanAttribute("Klicken Sie hier, um das Ende des Videos auszublenden. Diese Funktion kann nur auf Ende eines Video/-Bereiches angewendet werden!")]
        [DefaultValue("Click here to fade out the video end. This function can only be applicated on the end of a video or video range!")]
        public String FadeoutTip
        {
            get;
            set;
        }
        [DefaultValue("Click here to deshake your video (remove camera shakiness)")]
        [GermanAttribute("Klicken Sie hier, um Ihr Video zu stabilisieren (Kamera-Wackeleffekt entfernen)")]
        public String DeshakeTip
        {
            get;
            set;
        }
        [GermanAttribute("Klicken Sie hier, um das Video um 90 Grad nach links zu kippen")]
        [DefaultValue("Click here to rotate the video file 90 degrees to left")]
        public String LeftRotateTip
        {
            get;
            set;
        }
        [DefaultValue("Click here to rotate the video file 90 degrees to right")]
        [GermanAttribute("Klicken Sie hier, um das Video um 90 Grad nach rechts zu kippen")]
        public String RightRotateTip
        {
            get;
            set;
        }
        [GermanAttribute("Klicken Sie hier, um den ausgewählten Bereich aufzuhellen")]
        [DefaultValue("Click here to brigten selected range")]
        public String BrightenTip
        {
            get;
            set;
        }
        [GermanAttribute("Klicken Sie hier, um den ausgewählten Bereich abzudunkeln")]
        [DefaultValue("Click here to dim selected range")]
        public String DimTip
        {
            get;
            set;
        }
        [DefaultValue("Click here to extract a frame from the cursor's position")]
        [GermanAttribute("Klicken Sie hier, um ein Bild aus der Position des Cursors zu extrahieren")]
        public String ExtractFrameTip
        {
            get;
            set;
        }
        [GermanAttribute("Klicken Sie hier, um das Video auf Ihren Youtube-Konto hochzuladen")]
        [DefaultValue("Click here to uplaod the video to your Youtube account")]
        public String YoutubeUploadTip
        {
            get;
            set;
        }
        [DefaultValue("Click here to remove the video from the program interface")]
        [GermanAttribute("Klicken Sie hier, um das Video von der Programmoberfläche zu entfernen")]
        public String RemoveVideoTip
        {
            get;
            set;
        }
        [GermanAttribute("Klicken Sie hier, um das hinzugefügte Video zu entfernen")]
        [DefaultValue("Click here to remove the joined video")]
        public String RemoveVideoFrameTip
        {
            get;
            set;
        }
        [DefaultValue("Close the program")]
        [GermanAttribute("Programm schließen")]
        public String CloseTip
        {
            get;
            set;
        }
        [GermanAttribute("Programm zur Taskleiste minimieren")]
        [DefaultValue("Minimize the program to the taskbar")]
        public String MinimizeTip
        {
            get;
            set;
        }
        [DefaultValue("Show the program settings")]
        [GermanAttribute("Programm-Einstellungen aufrufen")]
        public String SettingsTip
        {
            get;
            set;
        }
        [DefaultValue("Show help and tips to the program")]
        [GermanAttribute("Hilfe und Tipps zum Programm anzeigen")]
        public String HelpTip
        {
            get;
            set;
        }
        [GermanAttribute("Ein kleines Tutorial für das Programm anzeigen")]
        [DefaultValue("Show a small tutorial to the program")]
        public String TutorialTip
        {
            get;
            set;
        }
        [DefaultValue("Click here to start a record via te mic or to stop it")]
        [GermanAttribute("Klicken Sie hier, um eine Aufnahme über den Mikrophone zu starten/beenden")]
        public String RecordTip
        {
            get;
            set;
        }
        [GermanAttribute("Klicken Sie hier, um ein Bild für Ihr Overlay auszuwählen")]
        [DefaultValue("Click here to select an image as your overlay")]
        public String BrowseImageTip
        {
            get;
            set;
        }
        [DefaultValue("Click here to mix your record to the already existing audio trace")]
        [GermanAttribute("Klicken Sie hier, um Ihre Aufnahme zu einer existierenden Audiospur zu mischen")]
        public String MixToAudioTip
        {
            get;
            set;
        }
        [DefaultValue("Click here to set your record as audio trace")]
        [GermanAttribute("Klicken Sie hier, um Ihre Aufnahme als einzige Audiospur einzustellen")]
        public String SetAsAudioTip
        {
            get;
            set;
        }
        [GermanAttribute("Klicken Sie hier, um die Stabilisierungseinstellungen beim Speichern anzuwenden")]
        [DefaultValue("Click here to apply the deshake settings on saving the video file")]
        public String ApplyDeshakeTip
        {
            get;
            set;
        }
        [GermanAttribute("Klicken Sie hier, um ein weiteres Video zu diesem Video hinzuzufügen")]
        [DefaultValue("Click here to join another video to this video")]
        public String JoinTip
        {
            get;
            set;
        }
        [GermanAttribute("Klicken Sie hier, um die Scherfunktion zu aktivieren")]
        [DefaultValue("Click here to activate the crop function")]
        public String SelectShearTip
        {
            get;
            set;
        }
        [GermanAttribute("Klicken Sie hier, um den Sepia-Filter anzuwenden")]
        [DefaultValue("Click here to apply the sepia filter")]
        public String SepiaTip
        {
            get;
            set;
        }
        /// <summary>
        /// The four selection-move tips name their keyboard shortcuts in the text. German uses Strg
        /// where English uses Ctrl. A change to those shortcuts must be mirrored in all eight
        /// attribute texts.
        /// </summary>
        [GermanAttribute("Klicken Sie hier, um den Anfang Ihrer Markierung nach vorne zu bewegen (Strg+Pfeil Oben)")]
        [DefaultValue("Click here to move forward the begin of your selection (Ctrl+Arrow up)")]
        public String IncreaseBeginTip
        {
            get;
            set;
        }
        [GermanAttribute("Klicken Sie hier, um das Ende Ihrer Markierung nach vorne zu bewegen (Alt+Pfeil Oben)")]
        [DefaultValue("Click here to move forward the end of your selection (Alt+Arrow up)")]
        public String IncreaseEndTip
        {
            get;
            set;
        }
        [GermanAttribute("Klicken Sie hier, um den Anfang Ihrer Markierung nach hinten zu bewegen (Strg+Pfeil Unten)")]
        [DefaultValue("Click here to move backward the begin of your selection (Ctrl+Arrow down)")]
        public String DecreaseBeginTip
        {
            get;
            set;
        }
        [DefaultValue("Click here to move backward the end of your selection (Alt+Arrow down)")]
        [GermanAttribute("Klicken Sie hier, um das Ende Ihrer Markierung nach hinten zu bewegen (Alt+Pfeil Unten)")]
        public String DecreaseEndTip
        {
            get;
            set;
        }
        [GermanAttribute("Klicken Sie hier, um das Video stumm zu schalten")]
        [DefaultValue("Click here to mute the video")]
        public String ShutoffVolumeTip
        {
            get;
            set;
        }
        [GermanAttribute("Gesamtdauer:")]
        [DefaultValue("Total duration:")]
        public String TotalDuration
        {
            get;
            set;
        }
        /// <summary>
        /// Here the text equals the key name, as with NotifyButton1 and NotifyButton2.
        /// WriteLanguageFiles writes that text into both language files.
        /// </summary>
        [GermanAttribute("BugPopupText")]
        [DefaultValue("BugPopupText")]
        public String BugPopupText
        {
            get;
            set;
        }
        [GermanAttribute("Der Fehlerbericht ist angekommen. Wir versuchen die Ursache so schnell wie möglich zu beheben!")]
        [DefaultValue("The error report was successfully submitted. We'll try to fix it as soon as possible.")]
        public String ThanksForReportingBug
        {
            get;
            set;
        }
        [GermanAttribute("Diese Version ignorieren")]
        [DefaultValue("Ignore this version")]
        public String IgnoreVersion
        {
            get;
            set;
        }
        [GermanAttribute("Fehlerbericht senden")]
        [DefaultValue("Send bug report")]
        public String SendBugReport
        {
            get;
            set;
        }
        [GermanAttribute("Schließen")]
        [DefaultValue("Close")]
        public String Close
        {
            get;
            set;
        }
        [DefaultValue("Try again")]
        [GermanAttribute("Noch einmal versuchen")]
        public String TryAgain
        {
            get;
            set;
        }
        [GermanAttribute("Die Vorlage")]
        [DefaultValue("The Template")]
        public String Bildersuche
        {
            get;
            set;
        }
        [GermanAttribute("Kostenloses Update verfügbar!")]
        [DefaultValue("Free Update available!")]
        public String UpdateAvailable
        {
            get;
            set;
        }
        [GermanAttribute("NotifyButton1")]
        [DefaultValue("NotifyButton1")]
        public String NotifyButton1
        {
            get;
            set;
        }
        [GermanAttribute("NotifyButton2")]
        [DefaultValue("NotifyButton2")]
        public String NotifyButton2
        {
            get;
            set;
        }
        /// <summary>
        /// The text uses {0} twice. A single format argument, passed through string.Format, fills
        /// both places.
        /// </summary>
        [GermanAttribute("Die Anwendung {0} läuft noch. Wollen Sie diese beenden und {0} erneut öffnen?")]
        [DefaultValue("The application {0} is running. Do you want to terminate it and open {0} again?")]
        public String IsRunning
        {
            get;
            set;
        }
        [GermanAttribute("Die 30 Tage der Testversion sind abgelaufen. Bitte kaufen Sie das Programm, wenn Sie es weiter verwenden wollen.")]
        [DefaultValue("Sorry, the 30 days test period is up. Please buy the full version if you would like to continue using it.")]
        public String Sorry30daysUp
        {
            get;
            set;
        }
        /// <summary>
        /// GenerateLanguageFiles and LanguageToLang are labels for language-file tooling. The .lang
        /// files they mention are the ones WriteLanguageFiles writes.
        /// </summary>
        [DefaultValue("Generate .lang files")]
        [GermanAttribute(".lang Dateien generieren")]
        public String GenerateLanguageFiles
        {
            get;
            set;
        }

        [GermanAttribute(".lang Datei-Änderungen in Language.cs kopieren")]
        [DefaultValue("copy .lang changes to Language.cs")]
        public String LanguageToLang
        {
            get;
            set;
        }

        /// <summary>
        /// MainWindow_Manual and Manual hold the same texts under separate keys. The MainWindow_,
        /// MsgBox_ and SettingsView_ prefixes are part of the key names.
        /// </summary>
        [DefaultValue("Manual")]
        [GermanAttribute("Handbuch")]
        public String MainWindow_Manual
        {
            get;
            set;
        }
        [GermanAttribute("Handbuch")]
        [DefaultValue("Manual")]
        public String Manual
        {
            get;
            set;
        }
        [GermanAttribute("Einstellungen")]
        [DefaultValue("Settings")]
        public String MainWindow_Settings
        {
            get;
            set;
        }
        [GermanAttribute("Schließen")]
        [DefaultValue("Close")]
        public String MainWindow_Close
        {
            get;
            set;
        }
        [GermanAttribute("Weiter")]
        [DefaultValue("Next")]
        public String Next
        {
            get;
            set;
        }
        /// <summary>
        /// The MsgBox_ group holds button captions. MsgBox_OK has the same text in both languages,
        /// yet still gets an entry in each file.
        /// </summary>
        [GermanAttribute("Ja")]
        [DefaultValue("Yes")]
        public String MsgBox_Yes
        {
            get;
            set;
        }

        [GermanAttribute("Nein")]
        [DefaultValue("No")]
        public String MsgBox_No
        {
            get;
            set;
        }

        [DefaultValue("OK")]
        [GermanAttribute("OK")]
        public String MsgBox_OK
        {
            get;
            set;
        }

        [GermanAttribute("Abbrechen")]
        [DefaultValue("Cancel")]
        public String MsgBox_Cancel
        {
            get;
            set;
        }

        [GermanAttribute("Einstellungen")]
        [DefaultValue("Settings")]
        public String SettingsView_Title
        {
            get;
            set;
        }

        [DefaultValue("Language")]
        [GermanAttribute("Sprache")]
        public String SettingsView_Language
        {
            get;
            set;
        }

        [DefaultValue("Search for update")]
        [GermanAttribute("Jetzt nach Updates suchen")]
        public String SettingsView_CheckForUpdates
        {
            get;
            set;
        }

        [GermanAttribute("Automatisch Updates suchen")]
        [DefaultValue("Automatically find updates")]
        public String SettingsView_AutomaticallyLookForUpdates
        {
            get;
            set;
        }
        /// <summary>
        /// The Buy_ group holds the texts of the purchase and donation dialog. Buy_YesText differs
        /// in content between the English and German texts.
        /// </summary>
        [DefaultValue("Please donate!")]
        [GermanAttribute("Bitte Spenden Sie!")]
        public String Buy_Title
        {
            get;
            set;
        }
        [GermanAttribute("Helfen Sie mit einer Spende, dass wir MovieCut weiterentwickeln können.")]
        [DefaultValue("Help us to update MovieCut with a small donation.")]
        public String Buy_InfoText
        {
            get;
            set;
        }
        [GermanAttribute("Wenn Sie nur ein bisschen Geld spenden, können wir die Entwicklung von MovieCut weiterführen und Sie bekommen die Pro-Version als kleines Dankeschön.")]
        [DefaultValue("If you donate just a little money, we can continue working on the software and you'll get the MovieCut-Pro-Version as a small thankyou!")]
        public String Buy_InfoText2
        {
            get;
            set;
        }
        [GermanAttribute("Ja!")]
        [DefaultValue("Yes!")]
        public String Buy_YesTitle
        {
            get;
            set;
        }
        [GermanAttribute("Jetzt kaufen und eine kostenlose Version von MovieCutFULL bekommen!")]
        [DefaultValue("Donate now!")]
        public String Buy_YesText
        {
            get;
            set;
        }
        [GermanAttribute("Nein")]
        [DefaultValue("No")]
        public String Buy_NoTitle
        {
            get;
            set;
        }
        [GermanAttribute("Leer")]
        [DefaultValue("Empty")]
        public String Empty
        {
            get;
            set;
        }
        [DefaultValue("Error")]
        [GermanAttribute("Fehler")]
        public String Error
        {
            get;
            set;
        }
        [GermanAttribute("Ein Fehler ist aufgetreten")]
        [DefaultValue("An unforeseen error occurred")]
        public String ErrorHappened
        {
            get;
            set;
        }
        [DefaultValue("Update available. Close program and install now?")]
        [GermanAttribute("Update verfügbar. Programm schließen und installieren?")]
        public String UpdateNowMessage
        {
            get;
            set;
        }
        [GermanAttribute("Beispiel")]
        [DefaultValue("Beispiel")]
        public String Beispiel
        {
            get;
            set;
        }
        [GermanAttribute("Wollen Sie diese Datei speichern?")]
        [DefaultValue("Do you want to save this file?")]
        public String CopyFile
        {
            get;
            set;
        }
        [DefaultValue("Save file")]
        [GermanAttribute("Datei speichern")]
        public String CopyFileHint
        {
            get;
            set;
        }
        /// <summary>
        /// {0} is a format placeholder that a caller fills through string.Format. Without that
        /// call, the braces appear literally.
        /// </summary>
        [GermanAttribute("Die Update URL {0} ist momentan nicht erreichbar.")]
        [DefaultValue("Update URL {0} is not reachable at the moment")]
        public String UpdateUrlNotReachable
        {
            get;
            set;
        }
        [GermanAttribute("Es wurde kein Update gefunden.")]
        [DefaultValue("No update was found.")]
        public String NoUpdateFound
        {
            get;
            set;
        }
        [GermanAttribute("Die alte Audiospur konnte leider nicht gelöscht werden, da sie gerade verwendet wird. Bitte sichern Sie, dass keine weiteren Prozesse auf diese Datei Zugriff haben. Evtl. müssen Sie die ANwendung neu starten!")]
        [DefaultValue("The old sound trace could not be deleted because it's already in use. Please ensure that no other processes should access it. Eventually you must restart the application!")]
        public String CannotDeleteTrace
        {
            get;
            set;
        }
        [GermanAttribute("Datei in Verwendung")]
        [DefaultValue("File already in use")]
        public String CannotDeleteTraceHint
        {
            get;
            set;
        }
        [GermanAttribute("Die neue Audiospur konnte nicht eingestellt werden. Bitte sichern Sie, dass diese Datei keinen Schreibschutz hat. Evtl. müssen Sie die ANwendung neu starten!")]
        [DefaultValue("The new audio trace file could not be setted. Please ensure that it's not locked. Eventually you must restart the application!")]
        public String CannotMoveTrace
        {
            get;
            set;
        }
        [GermanAttribute("Zugriff verweigert!")]
        [DefaultValue("Access denied!")]
        public String AccessErrorHint
        {
            get;
            set;
        }
        [GermanAttribute("Die Audiospur kann nicht verändert werden. Bitte sichern Sie, dass diese Datei keinen Schreibschutz hat und nicht gerade von anderen Prozessen verwendet wird.")]
        [DefaultValue("The audio trace file can not be changed. Please ensure that it's not locked and not already in use.")]
        public String CannotUpdateTrace
        {
            get;
            set;
        }
        [GermanAttribute("Aufnahme zur/als Audiospur hinzufügen")]
        [DefaultValue("Add record to/as audio trace")]
        public String AddRecord
        {
            get;
            set;
        }
        [GermanAttribute("Klicken Sie diese Schaltfläche, um die Aufnahme zu starten/stoppen")]
        [DefaultValue("Please click this button to start/stop recording")]
        public String AddRecordHint
        {
            get;
            set;
        }

        /// <summary>
        /// WrongSerial and NoConnection are the last text properties. Anything added after them is
        /// picked up by m_properties automatically, since that list is built by reflection.
        /// </summary>
        [GermanAttribute("Die Seriennummer ist ungültig")]
        [DefaultValue("The serial number is not valid")]
        public String WrongSerial
        {
            get;
            set;
        }

        [GermanAttribute("Keine Verbindung zum Aktivierungsserver")]
        [DefaultValue("No connection to the activation server")]
        public String NoConnection
        {
            get;
            set;
        }

        /// <summary>
        /// Returns the buy link for the current language. It reads the Settings property named
        /// BuyLink_ plus the lowercase culture name from the object C.S. For culture name "de", the
        /// property read is BuyLink_de. If the culture name is null, the name becomes "BuyLink_".
        /// When no property matches, GetProperty returns null and the GetValue call throws. The
        /// catch turns that into an empty string. A property whose value is null still returns
        /// null.
        /// </summary>
        public string GetBuyLink()
        {
            try
            {
                return (string)typeof(MovieCut.Properties.Settings).GetProperty("BuyLink_" + GetLanguageShortLettersLowercase()).GetValue(C.S, null);
            }
            catch (Exception)
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// Same lookup scheme as GetBuyLink, using the WebsiteLink_ prefix. A language without a
        /// matching setting yields String.Empty.
        /// </summary>
        public string GetProgramWebsiteLink()
        {
            try
            {
                return (string)typeof(MovieCut.Properties.Settings).GetProperty("WebsiteLink_" + GetLanguageShortLettersLowercase()).GetValue(C.S, null);
            }
            catch (Exception)
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// Same lookup scheme, using the WebSiteCompany_ prefix. The spelling of the prefix has to
        /// match the Settings property names exactly, because reflection lookups are case-sensitive
        /// by default.
        /// </summary>
        public string GetCompanyWebsiteLink()
        {
            try
            {
                return (string)typeof(MovieCut.Properties.Settings).GetProperty("WebSiteCompany_" + GetLanguageShortLettersLowercase()).GetValue(C.S, null);
            }
            catch (Exception)
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// Same lookup scheme, using the ManualName_ prefix. HasManual relies on this method, so
        /// any exception here makes that property false rather than throwing.
        /// </summary>
        public string GetManualName()
        {
            try
            {
                String settingName = "ManualName_" + GetLanguageShortLettersLowercase();
                return (string)typeof(MovieCut.Properties.Settings).GetProperty(settingName).GetValue(C.S, null);
            }
            catch (Exception)
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// True only when GetManualName returns a non-empty string. A missing setting, a null value
        /// or an empty value all give false. The value is recomputed through reflection on every
        /// read.
        /// </summary>
        public bool HasManual
        {
            get
            {
                return !String.IsNullOrEmpty(GetManualName());
            }
        }

        /// <summary>
        /// Raises PropertyChanged for one property name and does nothing when there are no
        /// subscribers. It is called only from allPropertyChanged.
        /// </summary>
        void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
      
        /// <summary>
        /// Read-only pass-through to SettingsViewModel.VersionInfo. Having no setter, it is skipped
        /// by WriteLanguageFiles, but allPropertyChanged still announces it on every language
        /// change.
        /// </summary>
        public String VersionInfo
        {
            get
            {
                return SettingsViewModel.VersionInfo;
            }
        }

        /// <summary>
        /// Lazily creates the shared instance on first read. The constructor itself already sets
        /// _instance, so the assignment here stores the same object again. Creation is not guarded
        /// against concurrent first reads.
        /// </summary>
        public static Language Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new Language();
                    // This handler comes on top of the one the constructor already added for the
                    // same object. Each language change therefore refills and re-announces this
                    // instance twice. The handler reads _instance when it fires, so it serves
                    // whichever Language object was created last.
                    G.CurrentLanguageChanged += (sender, args) =>
                    {
                        LanguageFactory.FillInstance(typeof(Language), _instance, "");
                        _instance.allPropertyChanged();
                    };
                }
                return _instance;
            }
            // The private setter only assigns the backing field. It adds no event subscription,
            // unlike the getter's creation path.
            private set
            {
                _instance = value;
            }
        }

        /// <summary>
        /// Exposes G.Language directly. This is the same object that
        /// GetLanguageShortLettersLowercase and WriteLanguageFiles read.
        /// </summary>
        public LanguageInfo LanguageInfo
        {
            get
            {
                return G.Language;
            }
        }

        /// <summary>
        /// True only when the lowercase culture name is exactly "en". Null, empty, or a regional
        /// name such as "en-us" all give false. The culture name is fetched twice per call.
        /// </summary>
        public bool IsEnglish()
        {
            return !String.IsNullOrEmpty(GetLanguageShortLettersLowercase()) && (GetLanguageShortLettersLowercase() == "en");
        }

        /// <summary>
        /// Same test as IsEnglish against "de". A name like "de-de" does not count as German here.
        /// </summary>
        public bool IsGerman()
        {
            return !String.IsNullOrEmpty(GetLanguageShortLettersLowercase()) && (GetLanguageShortLettersLowercase() == "de");
        }

        /// <summary>
        /// Static form of IsGerman. It goes through Instance, so calling it creates the shared
        /// instance and its event subscriptions if they do not exist yet.
        /// </summary>
        public static bool IsGermanStatic()
        {
            return !String.IsNullOrEmpty(Instance.GetLanguageShortLettersLowercase()) && (Instance.GetLanguageShortLettersLowercase() == "de");
        }

        /// <summary>
        /// Returns the culture name of G.Language in lowercase, or null when either the language
        /// object or its culture name is null. String.ToLower uses the current culture's casing
        /// rules. Every link lookup and language test above depends on this value.
        /// </summary>
        public String GetLanguageShortLettersLowercase()
        {
            if (G.Language != null && G.Language.LanguageCultureName != null)
            {
                return G.Language.LanguageCultureName.ToLower();
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Names of all public instance properties, including VersionInfo, HasManual and
        /// LanguageInfo. Field initializers run before the constructor body, so the list is ready
        /// when the constructor calls allPropertyChanged.
        /// </summary>
        String[] m_properties = typeof(Language).GetProperties(BindingFlags.Instance | BindingFlags.Public).Select(item => item.Name).ToArray();

        /// <summary>
        /// Public constructor, so bindings or other code may create extra instances. Each one is
        /// filled, announced and subscribed to language changes, and each one takes over _instance.
        /// </summary>
        public Language()
        {
            // The fill comes before the notices, so listeners already attached see the loaded
            // texts. Then _instance is pointed at this object.
            LanguageFactory.FillInstance(typeof(Language), this, "");
            allPropertyChanged();
            _instance = this;
            // The handler captures this object, not _instance. Every created Language therefore
            // keeps refilling itself on each language change, even after a newer object has
            // replaced it as the shared instance.
            G.CurrentLanguageChanged += (sender, args) =>
            {
                LanguageFactory.FillInstance(typeof(Language), this, "");
                allPropertyChanged();
            };
        }
   
        /// <summary>
        /// Raises PropertyChanged once per name in m_properties, including non-text properties.
        /// This makes every binding reread after a refill rather than only the texts that changed.
        /// </summary>
        private void allPropertyChanged()
        {
            foreach (String item in m_properties)
            {
                NotifyPropertyChanged(item);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Rebuilds each writable String property from G.Language, falling back to the English
        /// DefaultValue when the loaded text is null or empty. It collects the English and German
        /// attribute texts keyed by property name and merges them into the .lang files. Any
        /// exception is logged and rethrown, and in that case the final change notices are not
        /// raised. With fromApplication false, the LanguageManager is reinitialized with an INI
        /// settings keeper for G.S.AppName.
        /// </summary>
        public void WriteLanguageFiles(bool fromApplication = false)
        {
            try
            {
                Dictionary<String, String> englishAttributeEntries = new Dictionary<string, string>();
                Dictionary<String, String> germanAttributeEntries = new Dictionary<string, string>();
                foreach (String item in m_properties)
                {
                    // The filter admits only String properties with a setter. This excludes
                    // VersionInfo (no setter), HasManual (bool) and LanguageInfo (not a string).
                    if (typeof(Language).GetProperty(item).PropertyType == typeof(String) && typeof(Language).GetProperty(item).CanWrite)
                    {

                        // Overwrites the property with the entry for its own name from the current
                        // language. An entry that is missing or empty is replaced further down by
                        // the DefaultValue.
                        typeof(Language).GetProperty(item).SetValue(this, G.Language.GetEntry(item), null);
                        // This block sits inside the loop, so the LanguageManager is reinitialized
                        // and asked for its supported languages once for every qualifying
                        // property, not once per call.
                        if (!fromApplication)
                        {
                            LanguageManager.InitializeLanguageManager(new SettingsKeeper(AbSettingsKeeper.Managers.ManagerType.INI, G.S.AppName, true));
                            LanguageManager.Instance.GetSupportedLanguages();
                        }
                        // The value is read back after the assignment, so the empty check below
                        // sees what G.Language.GetEntry delivered for this name.
                        String value = (String)typeof(Language).GetProperty(item).GetValue(this, null);
                        var defaultValueAttributes = typeof(Language).GetProperty(item).GetCustomAttributes(typeof(DefaultValueAttribute), false);
                        var germanValueAttributes = typeof(Language).GetProperty(item).GetCustomAttributes(typeof(GermanAttribute), false);
                        String defaultValue = null;
                        // Only a property with exactly one DefaultValue is recorded for the
                        // English file. The English dictionary receives the attribute text, not
                        // the loaded translation. Dictionary.Add would throw on a repeated key,
                        // which the unique property names rule out.
                        if (defaultValueAttributes.Length == 1)
                        {
                            DefaultValueAttribute attribute = (DefaultValueAttribute)defaultValueAttributes[0];
                            defaultValue = (String)attribute.Value;
                            // Example: if G.Language has no entry for FileNotFound, the value is
                            // empty. The property is logged as not set and becomes "The requested
                            // file was not found!".
                            if (String.IsNullOrEmpty(value))
                            {
                                G.log(string.Format("PROPERTY {0} NOT SET! Replacing with DefaultValue ", item));
                                typeof(Language).GetProperty(item).SetValue(this, defaultValue, null);
                            }
                            englishAttributeEntries.Add(item, defaultValue);
                        }
                        // The German text is collected whatever the current language is. A
                        // property without a GermanAttribute is simply left out of the German
                        // file.
                        if (germanValueAttributes.Length == 1)
                        {
                            germanAttributeEntries.Add(item, ((GermanAttribute)germanValueAttributes[0]).Value);
                        }
                    }
                }

                // Both dictionaries are complete before any file is touched. A failure in the
                // property loop therefore writes nothing.
                writeAttributeValuesToLangFiles(englishAttributeEntries, germanAttributeEntries);
            }
            catch (Exception e)
            {
                // Only the exception message is logged. The rethrow keeps the original stack trace
                // and skips the allPropertyChanged call below.
                G.log(e.Message);
                throw;
            }
            allPropertyChanged();
        }

        /// <summary>
        /// Merges attribute texts into the English and German language files. Each merge runs only
        /// when its dictionary is non-empty and its input file exists; otherwise that file is
        /// skipped without notice. Keys ending in "immutable" or "nochange", compared
        /// case-insensitively, are added only when the loaded file has no value for them. Every
        /// other key overwrites the file's entry.
        /// </summary>
        private void writeAttributeValuesToLangFiles(Dictionary<String, String> EnglishAttributeEntries, Dictionary<String, String> GermanAttributeEntries)
        {
            // The path depends on the process's current directory, not on where the executable
            // lies.
            String langDefaultFile = Directory.GetCurrentDirectory() + "\\lang\\default.lang";
            if (EnglishAttributeEntries.Count > 0 && File.Exists(langDefaultFile))
            {
                // The existing file is loaded first, so entries not present in the dictionary are
                // kept in the written result.
                LanguageInfo defaultInfo = AbFlexTrans.AbFlexTrans.LoadFromFile(langDefaultFile);
                foreach (KeyValuePair<String, String> entry in EnglishAttributeEntries)
                {
                    // ToLower makes the suffix test case-insensitive. For example, a key ending in
                    // NoChange keeps a translator's existing value, while a key like FileNotFound
                    // is always reset to the attribute text.
                    if (entry.Key.ToLower().EndsWith("immutable") || entry.Key.ToLower().EndsWith("nochange"))
                    {
                        String existingValue = defaultInfo.GetEntry(entry.Key);
                        if (String.IsNullOrEmpty(existingValue))
                        {
                            defaultInfo.Entries.Add(entry.Key, entry.Value);
                        }
                    }
                    else
                    {
                        // The indexer assignment adds the key when it is missing and replaces the
                        // value when it exists, so repeated runs leave one entry per key.
                        defaultInfo.Entries[entry.Key] = entry.Value;
                    }
                }
                // The output path is relative to the current directory and differs from the input
                // path. With current directory X/bin/Debug, the file is read from
                // X/bin/Debug/lang/default.lang and written to X/default.lang.
                String defaultOutFile = "../../default.lang";
                AbFlexTrans.AbFlexTrans.WriteToFile(defaultInfo, defaultOutFile);
            }

            // The German file follows the same rules as the English one, reading lang\de.lang
            // under the current directory.
            String langGermanFile = Directory.GetCurrentDirectory() + "\\lang\\de.lang";
            if (GermanAttributeEntries.Count > 0 && File.Exists(langGermanFile))
            {
                LanguageInfo germanInfo = AbFlexTrans.AbFlexTrans.LoadFromFile(langGermanFile);
                foreach (KeyValuePair<String, String> entry in GermanAttributeEntries)
                {
                    // The same suffix rule as for the English file protects existing German values
                    // of immutable or nochange keys.
                    if (entry.Key.ToLower().EndsWith("immutable") || entry.Key.ToLower().EndsWith("nochange"))
                    {
                        String existingValue = germanInfo.GetEntry(entry.Key);
                        if (String.IsNullOrEmpty(existingValue))
                        {
                            germanInfo.Entries.Add(entry.Key, entry.Value);
                        }
                    }
                    else
                    {
                        germanInfo.Entries[entry.Key] = entry.Value;
                    }
                }
                // Like the English output, this path sits two levels above the current directory,
                // not beside the lang\de.lang file that was read.
                String germanOutFile = "../../de.lang";
                AbFlexTrans.AbFlexTrans.WriteToFile(germanInfo, germanOutFile);
            }
        }
    }

}
