/*
 * Launches the game executable from the launcher's own folder, then watches its save files and
 * shows a topmost message box whenever one is written. Main first creates any missing empty slot
 * files 1–9 and starts the process. After a delay, it polls Snapshot every 400 ms, comparing each
 * file's size and write time with the previous poll, until the process exits.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Threading;
using System.Runtime.InteropServices;
using System.Collections.Generic;

class SunPopup {
  [DllImport("user32.dll", CharSet=CharSet.Unicode)]
  static extern int MessageBoxW(IntPtr hWnd, string text, string caption, uint type);

  const uint MB_OK = 0, MB_ICONINFORMATION = 0x40, MB_TOPMOST = 0x40000, MB_SETFOREGROUND = 0x10000;
  static string dir;
  static string pattern = "GDATA*.000";

  // 快照：记录存档文件的大小+修改时间，用于检测是否发生了写入
  struct Info { public long Size; public DateTime Time; }

  /// <summary>
  /// An error on one file skips only that file. A failed directory listing returns an empty map,
  /// which the next poll sees as a count change.
  /// </summary>
  static Dictionary<string,Info> Snapshot(){
    var m = new Dictionary<string,Info>();
    try { foreach (var p in Directory.GetFiles(dir, pattern)) {
      try { var fi = new FileInfo(p); m[p] = new Info { Size = fi.Length, Time = fi.LastWriteTime }; } catch {}
    } } catch {}
    return m;
  }

  static void Main(){
    dir = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\');
    var exe = Path.Combine(dir, "GAME_原版.EXE");
    if (!File.Exists(exe)){ MessageBoxW(IntPtr.Zero, "找不到 GAME_原版.EXE，请把补丁文件完整复制到游戏目录。", "黄昏の境界", MB_ICONINFORMATION); return; }

    // 启动前确保存档位 1-9 的文件存在。
    for (int i = 1; i <= 9; i++){
      string p = Path.Combine(dir, "GDATA" + i + ".000");
      try { if (!File.Exists(p)) File.WriteAllBytes(p, new byte[0]); } catch {}
    }

    Process proc;
    try {
      var psi = new ProcessStartInfo(exe);
      psi.WorkingDirectory = dir;
      psi.UseShellExecute = true;
      proc = Process.Start(psi);
    } catch(Exception ex){
      MessageBoxW(IntPtr.Zero, "启动游戏失败：" + ex.Message, "黄昏の境界", MB_OK);
      return;
    }

    // 给游戏启动时间
    Thread.Sleep(4000);
    // The baseline is taken only after the delay, so writes made during the first four seconds
    // never trigger a popup.
    var prev = Snapshot();

    while (proc != null && !proc.HasExited){
      Thread.Sleep(400);
      if (proc.HasExited) break;
      var cur = Snapshot();
      bool changed = false;
      foreach (var kv in cur){
        Info old;
        if (!prev.TryGetValue(kv.Key, out old) || old.Size != kv.Value.Size || old.Time != kv.Value.Time){ changed = true; break; }
      }
      // A deleted file is caught only here, because the loop checks only files present in the
      // current snapshot.
      if (!changed && cur.Count != prev.Count) changed = true;
      prev = cur;
      if (changed) {
        // MessageBoxW blocks until dismissed, so polling pauses meanwhile. Writes made during that
        // time are reported as one change on the next poll.
        MessageBoxW(IntPtr.Zero, "存档成功", "黄昏の境界", MB_OK | MB_ICONINFORMATION | MB_TOPMOST | MB_SETFOREGROUND);
      }
    }
  }
}
