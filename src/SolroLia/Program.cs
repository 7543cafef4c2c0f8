/*
 * Starts the native caller-ID source once, then polls it from a Windows Forms timer inside a
 * message loop with no form. Each non-empty record is split on commas and appended as one line to
 * CallId.txt beside the executable.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

class Program
{
   //Import DLL Functions
   [DllImport("cid.dll", CharSet = CharSet.Ansi)]
   [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Program+ConstCharPtrMarshaler")]
   public static extern string CidData();
   [DllImport("cid.dll")]
   public static extern string CidStart();
   protected string number;

   /// <summary>
   /// Reads the returned native pointer as an ANSI string and frees nothing, so the buffer stays
   /// with the DLL.
   /// </summary>
   internal class ConstCharPtrMarshaler: ICustomMarshaler {
      static ConstCharPtrMarshaler instance = new ConstCharPtrMarshaler();
      public object MarshalNativeToManaged(IntPtr pNativeData) {
         return (Marshal.PtrToStringAnsi(pNativeData));
      }

      public IntPtr MarshalManagedToNative(object ManagedObj) {
         return (IntPtr.Zero);
      }

      public void CleanUpNativeData(IntPtr pNativeData) {
      }

      public void CleanUpManagedData(object ManagedObj) {
      }

      public int GetNativeDataSize() {
         return IntPtr.Size;
      }

      public static ICustomMarshaler GetInstance(string cookie) {
         return instance;
      }
   }
   
    [STAThread]
   private static void Main()
   {

       CidStart();
       // The timer keeps its default 100 ms interval, and Tick fires only while Application.Run
       // pumps messages on this thread.
       System.Windows.Forms.Timer clockTimer = new System.Windows.Forms.Timer();
       clockTimer.Tick += new EventHandler(Tick);
       clockTimer.Enabled = true;
       Application.Run();
      
    }

 private static void Tick(object sender, EventArgs e)
        {
         String TempStr = CidData();
           if (TempStr != "") {
                
               // The record needs at least four fields, because indices 1, 2 and 3 are read.
               String[] TempAr = TempStr.Split(',');
                using (System.IO.StreamWriter fe = System.IO.File.AppendText(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\CallId.txt")){
                     // For example, field 3 "12:30 01-02" becomes "12300102", and a 13-digit field
                     // 2 keeps its last 10 digits.
                     fe.WriteLine(TempAr[1] + "-"+TempAr[3].Replace(" ","").Replace("-","").Replace(":","") +(TempAr[2].Length<10?TempAr[2]:TempAr[2].Substring(TempAr[2].Length - 10) ));
                }
  
               
    }
   }
}
