#!/usr/bin/env bash
# End-to-end tests: starts the site on a fresh database (start.sh), drives it over HTTP with curl,
# one cookie jar per user, and stops all that it started (stop.sh).
cd "$(dirname "$0")/.."
export RUN=/tmp/praktikum-test
rm -rf "$RUN"
trap ./stop.sh EXIT
./start.sh > /dev/null || exit 1
site=http://127.0.0.1:8080
passed=0 failed=0

# go USER PATH [curl arguments]: the page's body and then the address it ended on, in $page
go() {
    page=$(curl -s -L -b "$RUN/$1" -c "$RUN/$1" -w '\n%{url_effective}' "${@:3}" "$site$2")
}
# tally NAME: counts the outcome of the command before it
tally() {
    if [ $? = 0 ]; then passed=$((passed + 1)); else failed=$((failed + 1)); echo "FAILED: $1"; fi
}
# check NAME TEXT: the last page holds TEXT; refuse NAME TEXT: it lacks TEXT
check() { [[ $page == *"$2"* ]]; tally "$1"; }
refuse() { [[ $page != *"$2"* ]]; tally "$1"; }

for i in $(seq 60); do curl -sf -o /dev/null "$site/Account/Login" && break; sleep 2; done

# Sign-in
go admin /Account/Login -d username=admin -d password=wrong
check "a wrong password is refused" "Неверное имя пользователя или пароль"
go admin /Account/Login -d username=admin -d password=admin
check "the teacher lands on the dashboard" "$site/Admin/Dashboard"
go student /Account/Login -d username=student -d password=student
check "the student lands on the works" "Лабораторные работы"
go nobody /Admin/Jobs
check "a signed-out visitor is sent to sign in" "$site/Account/Login?ReturnUrl"
go student /Admin/Marks
check "a student is kept out of Admin pages" "$site/Account/Login?ReturnUrl"

# Teacher: works and tasks
go admin /Admin/Jobs/AddJob -d Title=Intro -d Sort=1
check "a new work is listed with the message" "Вы добавили новую работу"
check "the list shows the new work" "1. Intro"
job=$(grep -o 'EditJob/[0-9]*' <<< "$page" | head -1); job=${job#EditJob/}
go admin /Admin/Jobs/AddJob -d Title=" " -d Sort=2
check "a work with an empty title is refused" "Название пустое"
go admin /Admin/Jobs/AddJob -d Title=Other -d Sort=1
check "a work with a taken number is refused" "Порядковый номер занят"
go admin /Admin/Jobs/EditJob/$job -d Title=Basics -d Sort=1
check "editing a work lands back on its page" "$site/Admin/Jobs/EditJob/$job"
check "editing a work shows the message" "Успешно!"
check "editing a work saves the title" 'value="Basics"'
go admin /Admin/Jobs/AddJob -d Title=Spare -d Sort=9
spare=$(grep -o 'EditJob/[0-9]*' <<< "$page" | tail -1)
go admin /Admin/Jobs/DeleteJob/${spare#EditJob/}
refuse "a deleted work leaves the list" "Spare"
go admin /Admin/Task/AddTask -d JobId=$job -d Title=Setup -d Body=Install-the-tools -d File=setup.pdf
check "a new task is listed with the message" "Задание добавлено!"
task=$(grep -o 'EditTask/[0-9]*' <<< "$page" | head -1); task=${task#EditTask/}
go admin /Admin/Task/AddTask -d JobId=99999 -d Title=Lost
check "a task of an unknown work is refused" "Такого JobId не существует"
go admin /Admin/Task/AddTask -d JobId=$job -d Title=
check "a task with an empty title is refused" "Название пустое"
go admin /Admin/Task/EditTask/$task -d JobId=$job -d Title=First -d Body=Install-the-tools -d File=setup.pdf
check "editing a task lands back on its page" "$site/Admin/Task/EditTask/$task"
check "editing a task saves the title" 'value="First"'
go admin /Admin/Task/AddTask -d JobId=$job -d Title=Spare
spare=$(grep -o 'EditTask/[0-9]*' <<< "$page" | tail -1)
go admin /Admin/Task/DeleteTask/${spare#EditTask/}
refuse "a deleted task leaves the list" "Spare"

# Student: works, tasks, report and marks
go student /
check "the student's list shows the work" "OpenJob/$job\">Basics"
go student /lerning/OpenJob/$job
check "a work shows its task" "OpenTask/$task\">First"
check "a work shows the upload form" 'enctype="multipart/form-data"'
user=$(grep -o 'name="userId" value="[0-9]*' <<< "$page"); user=${user##*\"}
go student /lerning/OpenTask/$task
check "a task shows its body" "Install-the-tools"
go student /lerning/OpenJob/99999
check "an unknown work does not exist" "The page does not exist."
head -c 3000 /dev/urandom > "$RUN/report.pdf"
go student /lerning/UploadFile -F jobId=$job -F userId=$user -F "file=@$RUN/report.pdf;type=application/pdf"
saved=src/Files/Uploads/Users/$user/$job/report.pdf
cmp -s "$RUN/report.pdf" "$saved"; tally "the report is saved"
go student /Mark
check "the marks show the work with mark 0" "Работа $job: 0"
go student /lerning/UploadFile -F jobId=$job -F userId=$user -F "file=@$RUN/report.pdf;type=application/pdf"
check "a second report is refused" "Ранее вы уже отправили отчет"
go student /lerning/UploadFile -F jobId=$job -F userId=$((user + 1)) -F "file=@$RUN/report.pdf;type=application/pdf"
check "a report posted under another user id stays the student's own" "Ранее вы уже отправили отчет"
go student /lerning/UploadFile -F jobId=$job -F userId=$user -F "file=@$RUN/report.pdf;type=text/plain"
check "an unsupported type is refused" "Не поддерживаемое расширение файла text/plain"
go student /lerning/UploadFile -F jobId=$job -F userId=$user -F "file=@$RUN/report.pdf;type=application/octet-stream;filename=notes.txt"
check "an unsupported extension is refused whatever the declared type" "Не поддерживаемое расширение файла"
go student /Materials
check "the materials page opens" "<h2>Материалы</h2>"

# Teacher: answers, marks and the report
go admin /Admin/Marks
check "the answers show the student and the work" "Иванов Иван Иванович: Basics"
check "the answers show mark 0" "Оценка: 0"
go admin /Admin/Marks/MarkEdit -d userId=$user -d jobId=$job -d mark=5
check "a mark of 5 is set" "Оценка: 5"
go student /Mark
check "the student sees the mark" "Работа $job: 5"
go admin /Admin/Marks/MarkEdit -d userId=$user -d jobId=$job -d mark=1
check "a mark below 2 is refused" "Превышен диапазон выстовляемой оценки"
go admin /Admin/Marks/MarkEdit -d userId=$user -d jobId=$job -d mark=6
check "a mark above 5 is refused" "Превышен диапазон выстовляемой оценки"
go admin "/Admin/Marks/DownloadFile?userId=$user&jobId=$job"
link=$(grep -o '/Admin/Marks/Download?[^"]*' <<< "$page")
curl -s -b "$RUN/admin" -o "$RUN/download" "$site${link//&amp;/&}"
cmp -s "$RUN/report.pdf" "$RUN/download"; tally "the report downloads"

echo "$passed passed, $failed failed"
[ "$failed" = 0 ]
