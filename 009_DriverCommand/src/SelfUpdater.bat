@echo off
rem Run by the service on a self-update with: the app's process name, its product code, the new
rem msi, the app's folder, its exe name, True. Ends the running app, then installs the new msi
rem silently; the exit code is msiexec's.
taskkill /f /im %1
msiexec /i %3 /qn /norestart
exit /b %errorlevel%
